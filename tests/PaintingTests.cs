/*
 * J37 painting, entered from the start as a minigame: strokes in two colours and sizes and an eraser
 * stroke, clear-last, back to thumbnails of the saved strokes, the strokes restored on reopening,
 * zoom and pan carrying them; the pinch zooms only in move mode; the palette, the eraser's lock, the
 * size cycle and a colour button leaving move mode; clearing saves an empty picture per level and a
 * realm without colours gets black and white; a colour handler without realm colours starts with no
 * buttons; leaving the level select reports the session.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Every test except the colour handler's enters the painting game in the hub realm, then opens
    /// a level from the gallery.
    /// </summary>
    public class PaintingTests : MinigameTestHost
    {
        /// <summary>
        /// Each drawn stroke is a child of this object carrying a LineRenderer.
        /// </summary>
        const string Lines = "PaintingGame/Mask/Lines";
        /// <summary>
        /// Several palette buttons share this clone name, and the tests tell them apart by a #
        /// suffix.
        /// </summary>
        const string ColorButton = "PaintingGame/Colors/Buttons/ColorButton(Clone)";

        static void Open(int level)
        {
            Press("Gallery/Level" + level);
        }

        // Back to the level select, and the half second before its thumbnails are placed.
        static void Back()
        {
            // Four seconds are waited out in addition to the half second the comment above
            // mentions.
            Click("PaintingGame/Back");
            Host.Seconds(4.5f);
        }

        // The mouse pressed at the first point, held through the others, released at the last.
        static void Mouse(params float[] xy)
        {
            // The values are x,y pairs, so an odd count would index past the array's end; each
            // point takes one frame.
            for (int i = 0; i < xy.Length; i += 2)
            {
                HostInput.SetMousePosition(new Vector2(xy[i], xy[i + 1]));
                if (i == 0)
                {
                    HostInput.PressMouseButton(0);
                }
                Host.Frame();
            }
            // The release frame is where the stroke ends.
            HostInput.ReleaseMouseButton(0);
            Host.Frame();
        }

        static void Stroke(params float[] xy)
        {
            // The pointer is marked over the mask first, so the drawing area takes the mouse
            // strokes.
            Host.OnMainThread(() => HostPointer.Enter(Host.Find("PaintingGame/Mask")));
            Mouse(xy);
        }

        static LineRenderer[] Strokes(string root)
        {
            // Children are read in order, so index 0 is the oldest stroke; a child without a
            // LineRenderer would give a null entry.
            return Host.Find(root).transform.Cast<Transform>().Select(t => t.GetComponent<LineRenderer>()).ToArray();
        }

        static Color32 Color(LineRenderer line)
        {
            // Converting to Color32 lets the tests compare exact byte values.
            return line.material.color;
        }

        static string SaveFile(int level)
        {
            // Each level saves to its own XML file, so level 0 and level 1 can be checked apart.
            return Path.Combine(Application.persistentDataPath, "UserDataVersion0057", "UserSaveData", "PaintingGameSaveData" + level + ".xml");
        }

        [Fact]
        public void StrokesAreDrawnSavedShownAsThumbnailsRestoredAndFollowZoomAndPan()
        {
            Enter(ActivityID.PaintingGame, RealmID.Hub);
            Open(0);
            Assert.True(Logged("[Analytics] Hub_paintings_started Image=Rose"));
            // The default colour draws (200,30,40) at width 30; the third button with Small then
            // Brush draws width 10 at alpha 100.
            Stroke(700, 500, 800, 560);
            Click(ColorButton + "#3");
            Click("PaintingGame/Sizes/Small");
            Click("PaintingGame/Sizes/Brush");
            Stroke(900, 400, 1000, 450, 1100, 450);
            // The eraser stroke is another white line, not a removal of pixels.
            Click("PaintingGame/Sizes/Eraser");
            Stroke(950, 420, 1000, 430);
            LineRenderer[] drawn = Strokes(Lines);
            Assert.Equal(3, drawn.Length);
            Assert.Equal(new Color32(200, 30, 40, 255), Color(drawn[0]));
            Assert.Equal(30f, drawn[0].widthMultiplier);
            Assert.Equal(new Color32(40, 90, 200, 100), Color(drawn[1]));
            Assert.Equal(10f, drawn[1].widthMultiplier);
            Assert.Equal(new Color32(255, 255, 255, 255), Color(drawn[2]));
            // The count of saved lines is found by splitting on the element tag and taking 1 away.
            Assert.Equal(3, File.ReadAllText(SaveFile(0)).Split("<PaintingGameSavedLineData>").Length - 1);

            // ClearLast drops the eraser stroke, so both the save and the thumbnail hold 2
            // strokes.
            Click("PaintingGame/ClearLast");
            Host.Frame();
            Back();
            Assert.True(Logged("[Analytics] Hub_painting_avg_time"));
            Assert.Equal(2, File.ReadAllText(SaveFile(0)).Split("<PaintingGameSavedLineData>").Length - 1);
            LineRenderer[] thumbnail = Strokes("Gallery/Level0/Lines");
            Assert.Equal(2, thumbnail.Length);
            Assert.Empty(Strokes("Gallery/Level1/Lines"));
            Assert.Equal(new Vector3(645f, 530f, 0f), thumbnail[0].GetPosition(0));
            // In the thumbnail the width-10 stroke is drawn at 2.5, a quarter of its size.
            Assert.Equal(2.5f, thumbnail[1].widthMultiplier);

            Open(0);
            drawn = Strokes(Lines);
            Assert.Equal(2, drawn.Length);
            Assert.Equal(new Vector3(800f, 560f, 0f), drawn[0].GetPosition(1));
            Assert.Equal(new Color32(40, 90, 200, 100), Color(drawn[1]));

            // Zoom 2 scales about the centre (960,540): the point (700,500) goes to (960-260×2,
            // 540-40×2) = (440,460), and width 30 becomes 60.
            Host.OnMainThread(() => Host.Find("PaintingGame/Zoom").GetComponent<Slider>().value = 2f);
            Assert.Equal(new Vector3(440f, 460f, 0f), drawn[0].GetPosition(0));
            Assert.Equal(60f, drawn[0].widthMultiplier);
            // In move mode a drag of (100,20) moves the picture and shifts the stroke from
            // (440,460) to (540,480) without adding a stroke.
            Click("PaintingGame/Move");
            Stroke(960, 540, 1060, 560);
            Assert.Equal(new Vector3(1060f, 560f, 0f), Host.Find("PaintingGame/Mask/Picture").transform.position);
            Assert.Equal(new Vector3(540f, 480f, 0f), drawn[0].GetPosition(0));
            Assert.Equal(2, Strokes(Lines).Length);
        }

        [Fact]
        public void APinchZoomsThePictureOnlyInMoveMode()
        {
            // The pinch is read only on this platform, so the setting is put back in finally even
            // if an assert fails.
            Settings.Platform = RuntimePlatform.Android;
            try
            {
                Enter(ActivityID.PaintingGame, RealmID.Hub);
                Open(1);
                Slider zoom = Host.Find("PaintingGame/Zoom").GetComponent<Slider>();
                System.Action pinch = () =>
                {
                    // Two touches stay centred on 960 while their gap grows from 300 to 480 over
                    // three frames.
                    foreach (float gap in new[] { 300f, 400f, 480f })
                    {
                        HostInput.SetTouch(0, new Vector2(960f - gap / 2f, 540f), gap == 300f ? TouchPhase.Began : TouchPhase.Moved);
                        HostInput.SetTouch(1, new Vector2(960f + gap / 2f, 540f), gap == 300f ? TouchPhase.Began : TouchPhase.Moved);
                        Host.Frame();
                    }
                    HostInput.SetTouch(0, new Vector2(720f, 540f), TouchPhase.Ended);
                    HostInput.SetTouch(1, new Vector2(1200f, 540f), TouchPhase.Ended);
                    Host.Frames(2);
                };
                pinch();
                // Outside move mode the pinch leaves the zoom at 1.
                Assert.Equal(1f, zoom.value);

                Click("PaintingGame/Move");
                pinch();
                Assert.Equal(2.1f, zoom.value, 3);
                // The picture's scale is expected to be 0.6 times the zoom value.
                Assert.Equal(0.6f * 2.1f, Host.Find("PaintingGame/Mask/Picture").transform.localScale.x, 3);
            }
            finally
            {
                Settings.Platform = RuntimePlatform.LinuxPlayer;
            }
        }

        [Fact]
        public void ThePaletteSizesAndToolsFollowTheirButtons()
        {
            Enter(ActivityID.PaintingGame, RealmID.Hub);
            Open(0);
            // The hub realm's palette has 3 buttons.
            Assert.Equal(3, Host.Find("PaintingGame/Colors/Buttons").transform.childCount);
            PaintingGameZoomHandler zoom = PaintingGameManager.Get.ZoomHandler;
            Click("PaintingGame/Move");
            Assert.True(zoom.IsImageMoving);
            // Choosing a colour leaves move mode, plays a sound, and within 0.15 s the chosen
            // button grows.
            Click(ColorButton + "#2");
            Assert.False(zoom.IsImageMoving);
            Assert.True(Logged("[Audio] ColourIn1 plays"));
            Host.Seconds(0.15f);
            Assert.True(Host.Find(ColorButton + "#2").transform.localScale.x > 1.05f);

            // The first ChangeSize click selects Medium, which draws at width 20; two more clicks
            // land on Large, at width 30.
            Click("PaintingGame/Sizes/ChangeSize");
            Assert.True(Host.Find("PaintingGame/Sizes/ChangeSize/Medium").activeSelf);
            Assert.True(Host.Find("PaintingGame/Sizes/Medium/Selected").activeSelf);
            Stroke(700, 500, 800, 500);
            Click("PaintingGame/Sizes/ChangeSize");
            Click("PaintingGame/Sizes/ChangeSize");
            Assert.True(Host.Find("PaintingGame/Sizes/ChangeSize/Large").activeSelf);
            Click("PaintingGame/Sizes/Eraser");
            // After the eraser a colour button still draws white, so the eraser stays on.
            Click(ColorButton);
            Stroke(700, 600, 800, 600);
            LineRenderer[] drawn = Strokes(Lines);
            Assert.Equal(new Color32(250, 200, 40, 255), Color(drawn[0]));
            Assert.Equal(20f, drawn[0].widthMultiplier);
            Assert.Equal(new Color32(255, 255, 255, 255), Color(drawn[1]));
            Assert.Equal(30f, drawn[1].widthMultiplier);
        }

        [Fact]
        public void ClearingSavesAnEmptyPictureOfItsOwnLevelAndARealmWithoutColoursGetsBlackAndWhite()
        {
            Enter(ActivityID.PaintingGame, RealmID.Hub);
            // Level 1 is given a realm whose colours are not set, so it gets two buttons, black
            // and white, and draws black.
            Host.Find("Gallery/Level1").GetComponent<PaintingGameLevel>().RealmID = "Frozen";
            Open(1);
            Assert.Equal(2, Host.Find("PaintingGame/Colors/Buttons").transform.childCount);
            Assert.Equal(UnityEngine.Color.white, Host.Find(ColorButton + "#2").GetComponent<Image>().color);
            Stroke(700, 500, 800, 500);
            Stroke(700, 600, 800, 600);
            Assert.Equal(new Color32(0, 0, 0, 255), Color(Strokes(Lines)[0]));
            Back();
            Assert.Equal(2, Strokes("Gallery/Level1/Lines").Length);
            // Only level 1 was drawn, so level 0 has no save file.
            Assert.False(File.Exists(SaveFile(0)));

            Open(1);
            // Clear keeps a save file for the level, but with no lines in it, and the thumbnail is
            // empty.
            Click("PaintingGame/Clear");
            Host.Frame();
            Back();
            Assert.Empty(Strokes("Gallery/Level1/Lines"));
            Assert.DoesNotContain("<PaintingGameSavedLineData>", File.ReadAllText(SaveFile(1)));
        }

        [Fact]
        public void AColourHandlerWithoutRealmColoursStartsWithNoButtons()
        {
            Host.OnMainThread(() =>
            {
                // The object is built inactive so the handler does not start before its private
                // buttons root is set; it starts only on SetActive(true).
                GameObject colors = new GameObject("Colors");
                colors.SetActive(false);
                ExampleHost.Build.Set(colors.AddComponent<PaintingGameColorHandler>(), "_ColorButtonsRoot", new GameObject("Buttons").transform);
                colors.SetActive(true);
            });
            Host.Frame();
            // Starting with no realm colours must log no exception.
            Assert.False(Logged("[Exception]"));
        }

        [Fact]
        public void LeavingTheLevelSelectReportsTheSessionAndReturnsToTheHub()
        {
            Enter(ActivityID.PaintingGame, RealmID.Hub);
            Open(0);
            Back();
            Click("Gallery/Back");
            // Eight seconds cover leaving the gallery, after which the session's play count and
            // time are logged and the level select's singleton is gone.
            Host.Seconds(8);
            Assert.True(Logged("[Analytics] Hub_painting_avg_plays_session Plays=1"));
            Assert.True(Logged("[Analytics] Hub_painting_avg_time_session"));
            Assert.Null(PaintingGameLevelSelectManager.Get);
            Assert.Null(Host.Find(ExampleHost.Scenes.Painting.Gallery));
            Assert.NotNull(Host.Find("Hub"));
        }
    }
}
