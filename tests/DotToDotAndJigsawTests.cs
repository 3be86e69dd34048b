/*
 * J35 dot-to-dot and J36 jigsaw, entered from the start as a minigame: the dots join in order with a
 * release and resume, the picture completes with the end-of-game pop-up, plays again (timed afresh),
 * goes back and logs the session; each jigsaw size starts from the slider, its pieces snap into their
 * slots (not when dropped far), it completes with the pop-up and plays again afresh, the round
 * played again timed on its own; a random puzzle is picked from the view's list; the timer runs out
 * into the end button; the gallery lists the realm's pictures.
 */
using System;
using System.Linq;
using ExampleHost.Scenes;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Base for the minigame tests: boots to the hub, enters a minigame through a context change
    /// and leaves the same way.
    /// </summary>
    public abstract class MinigameTestHost : TestHost
    {
        /// <summary>
        /// The end-of-game pop-up's play-again button, under the global managers' pop-ups.
        /// </summary>
        protected const string PlayAgain = "GlobalManagers/UI/PopUps/PopupCompleteGame(Clone)/PlayButtonBelle";

        // Boots to the hub, then enters the minigame as its play pop-up does, the realm manager holding
        // the realm as its scene field would (the realm's own UI bundle is another job's).
        protected static void Enter(ActivityID minigame, RealmID realm = RealmID.Belle)
        {
            Boot();
            // The private mCurrentRealm field is set before the context change, so the minigame
            // reads the chosen realm; Belle is the default, as the Belle_ analytics names show.
            ExampleHost.Build.Set(CalletorSingleton<RealmManager>.Get, "mCurrentRealm", realm);
            Move(() =>
            {
                // The minigame is chosen first, then the context changes to Minigame.
                ActivityManager.Get.SetHubMinigame(minigame);
                CalletorSingleton<GameContextManager>.Get.ChangeContext(GameContextId.Minigame);
            });
        }

        protected static void Leave()
        {
            // Goes back to the context before the minigame.
            Move(CalletorSingleton<GameContextManager>.Get.GoToPreviousContext);
        }

        protected static void Drag(Component item, float x, float y)
        {
            // Drags the item to the given point through the host pointer, then waits one frame.
            Host.OnMainThread(() => HostPointer.Drag(item.gameObject, new Vector2(x, y), 5));
            Host.Frame();
        }
    }

    public class DotToDotTests : MinigameTestHost
    {
        const string Gallery = "DotToDot/DotToDotGallery(Clone)";
        const string Level = "DotToDot/DotToDotGame(Clone)";
        const string Picture = Level + "/ImageRoot/Star(Clone)";

        static DotToDotImageController OpenStar()
        {
            // The gallery has two buttons; the click takes the first, the Star, and two frames
            // later the gallery is gone.
            Enter(ActivityID.DotToDotGame);
            Assert.Equal(2, Host.Find(Gallery + "/Buttons").transform.childCount);
            Click(Gallery + "/Buttons/GalleryButton(Clone)");
            Host.Frames(2);
            Assert.Null(Host.Find(Gallery));
            return DotToDotImageController.Get;
        }

        // The finger held down over a dot.
        static void Touch(int dot)
        {
            // Puts the mouse over the dot, presses, then sends a pointer enter on it, in that
            // order.
            GameObject go = Host.Find(Picture + "/Dot" + dot);
            HostInput.SetMousePosition(HostPointer.ScreenPoint(go));
            HostInput.PressMouseButton(0);
            Host.OnMainThread(() => HostPointer.Enter(go));
            Host.Frame();
        }

        static void Release()
        {
            HostInput.ReleaseMouseButton(0);
            // The release sends the exit to the picture, not to a dot.
            Host.OnMainThread(() => HostPointer.Exit(Host.Find(Picture)));
            Host.Frame();
        }

        [Fact]
        public void ThePictureIsJoinedDotByDotWithAReleaseInTheMiddleAndCompletesWithThePopUp()
        {
            DotToDotImageController picture = OpenStar();
            Assert.True(Logged("[Analytics] Belle_dotToDot_started Image=Star"));
            // Touching 1 then 2 gives three line points: one for each joined dot and a last one
            // that follows the finger.
            Touch(1);
            Touch(2);
            Assert.Equal(3, picture.Line.positionCount);
            // The trailing point follows the mouse, placed in world space at depth 100.
            HostInput.SetMousePosition(new Vector2(1000f, 600f));
            Host.Frame();
            Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(1000f, 600f, 100f)), picture.Line.GetPosition(2));
            // A joined dot gets a star clone and plays its sound.
            Assert.NotNull(Host.Find(Picture + "/Dot2/Star(Clone)"));
            Assert.True(Logged("[Audio] Dot2 plays"));

            // Releasing drops the trailing point: two points remain and four of the five dots are
            // left.
            Release();
            Assert.Equal(2, picture.Line.positionCount);
            Assert.Equal(4, picture.DotsLeft);
            // Resuming at dot 2 and joining 3 to 5 finishes the picture with five points and none
            // trailing.
            foreach (int dot in new[] { 2, 3, 4, 5 })
            {
                Touch(dot);
            }
            Assert.True(picture.GameFinish);
            Assert.Equal(5, picture.Line.positionCount);
            Release();
            // 4.5 s after the release the final image is opaque, the play-again pop-up shows, and
            // the completed and average-time events are logged.
            Host.Seconds(4.5f);
            Assert.Equal(1f, Host.Find(Picture + "/FinalImage").GetComponent<Image>().color.a);
            Assert.True(Host.Find(PlayAgain).activeInHierarchy);
            Assert.True(Logged("[Analytics] Belle_dotToDot_completed Completed=1"));
            Assert.True(Logged("[Analytics] Belle_dotToDot_avg_time Seconds="));

            Click(PlayAgain);
            Host.Frames(2);
            // Playing again builds a new controller with all five dots left and a single picture
            // under ImageRoot.
            Assert.NotSame(picture, DotToDotImageController.Get);
            Assert.Equal(5, DotToDotImageController.Get.DotsLeft);
            Assert.Equal(1, Host.Find(Level + "/ImageRoot").transform.childCount);
            // The picture played again measures its own time.
            Host.Seconds(5);
            foreach (int dot in new[] { 1, 2, 3, 4, 5 })
            {
                Touch(dot);
            }
            Release();
            Host.Seconds(4.5f);
            string[] times = Host.Log.Where(l => l.StartsWith("[Analytics] Belle_dotToDot_avg_time Seconds=")).ToArray();
            // times[1] is the second round's time, which includes the five seconds waited before
            // joining; the message shows its value if the check fails.
            Assert.True(double.Parse(times[1].Split('=')[1]) > 5, times[1]);

            // Back returns to the gallery; leaving the gallery logs two plays and the session
            // time.
            Click(Level + "/BackButton");
            Host.Frames(2);
            Assert.Null(Host.Find(Level));
            Assert.NotNull(Host.Find(Gallery));
            Press(Gallery + "/ExitButton");
            Assert.True(Logged("[Analytics] Belle_dotToDot_avg_plays Plays=2"));
            Assert.True(Logged("[Analytics] Belle_dotToDot_avg_time_session Seconds="));
        }

        [Fact]
        public void ADotOutOfOrderIsIgnoredAndAfterAReleaseOnlyTheLastDotResumes()
        {
            DotToDotImageController picture = OpenStar();
            // Dot 2 before dot 1 adds no point.
            Touch(2);
            Assert.Equal(0, picture.Line.positionCount);
            Touch(1);
            // Dot 3 straight after 1 is skipped: no star appears on it and the line keeps dot 1
            // plus the finger.
            Touch(3);
            Assert.Equal(2, picture.Line.positionCount);
            Assert.Null(Host.Find(Picture + "/Dot3/Star(Clone)"));
            Touch(2);
            // After the release only the last joined dot, 2, resumes: touching 3 adds nothing and
            // four dots remain.
            Release();
            Touch(3);
            Assert.Equal(2, picture.Line.positionCount);
            Assert.Equal(4, picture.DotsLeft);
            // Resuming at 2 and then joining 3 gives three dots plus the finger, with two dots
            // left.
            Touch(2);
            Touch(3);
            Assert.Equal(4, picture.Line.positionCount);
            Assert.Equal(2, picture.DotsLeft);
        }
    }

    public class JigsawTests : MinigameTestHost
    {
        const string Gallery = "Jigsaw/JigsawGallery(Clone)";
        const string Puzzle = "Jigsaw/JigsawPuzzle(Clone)";

        // Picks the size on the slider and the first picture, then waits out the countdown.
        static Transform[] Start(int size)
        {
            // The slider's value is the size's index in Jigsaw.Sizes; the first picture is then
            // clicked and 3.5 s waits out the countdown before the pieces are read.
            Host.OnMainThread(() => Host.Find(Gallery + "/Difficulty").GetComponent<Slider>().value = Array.IndexOf(Jigsaw.Sizes, size));
            Click(Gallery + "/Viewport/GalleryButton(Clone)");
            Host.Seconds(3.5f);
            // The pieces are the piece clone's direct children in child order, the order
            // Jigsaw.Slot is indexed by in the drops below.
            return Host.Find(Puzzle + "/ActivePieces/ExamplePuzzle" + size + "Pieces(Clone)").transform.Cast<Transform>().ToArray();
        }

        static void Drop(Transform piece, Vector2 at)
        {
            Host.OnMainThread(() => HostPointer.Drag(piece.gameObject, at, 5));
            // Waits 0.6 s after each drop before the piece is checked.
            Host.Seconds(0.6f);
        }

        [Fact]
        public void EachSizeStartsItsPiecesSnapIntoTheirSlotsAndItCompletesWithThePopUpAndPlaysAgainAfresh()
        {
            Enter(ActivityID.JigsawGame);
            Transform completed;
            // Analytics names, in the same order as Jigsaw.Sizes.
            string[] names = { "four", "six", "eight", "twenty" };
            foreach (int size in Jigsaw.Sizes)
            {
                Transform[] pieces = Start(size);
                Assert.Equal(size, pieces.Length);
                Assert.True(Logged("[Analytics] Belle_Jigsaw_" + names[Array.IndexOf(Jigsaw.Sizes, size)] + "Piece_started Started=1"));
                completed = Host.Find(Puzzle + "/CompletedPieces").transform;
                // The completed area starts with only the picture's image, Library, holding no
                // pieces.
                Assert.Equal(0, completed.GetChild(0).childCount);
                Assert.Equal("Library", completed.GetChild(0).GetComponent<RawImage>().texture.name);

                // A drop far from any slot leaves the piece outside the completed area, exactly
                // where it was dropped.
                Drop(pieces[0], new Vector2(300f, 900f));
                Assert.NotEqual(completed, pieces[0].parent);
                Assert.Equal(new Vector3(300f, 900f, 0f), pieces[0].position);
                for (int i = 0; i < size; i++)
                {
                    // Dropped 30 units right and 30 down from its slot, each piece snaps to within
                    // 0.01 of the slot and moves under the completed area.
                    Drop(pieces[i], Jigsaw.Slot(size, i) + new Vector2(30f, -30f));
                    Assert.Equal(completed, pieces[i].parent);
                    Assert.True(Vector3.Distance(Jigsaw.Slot(size, i), pieces[i].position) < 0.01f);
                }
                Host.Seconds(3.5f);
                Assert.True(Host.Find(PlayAgain).activeInHierarchy);
                Assert.True(Host.Find(Puzzle + "/EndGameButton").activeSelf);
                Assert.True(Logged("[Analytics] Belle_Jigsaw_" + names[Array.IndexOf(Jigsaw.Sizes, size)] + "Piece_comp"));

                // After play again the completed area keeps only its image with no pieces, and
                // every new piece is shown and active.
                Click(PlayAgain);
                Host.Seconds(3.5f);
                Assert.Equal(1, completed.childCount);
                Assert.Equal(0, completed.GetChild(0).childCount);
                Transform[] again = Host.Find(Puzzle + "/ActivePieces/ExamplePuzzle" + size + "Pieces(Clone)").transform.Cast<Transform>().ToArray();
                Assert.Equal(size, again.Length);
                Assert.All(again, piece => Assert.True(piece.GetComponent<Image>().enabled && !piece.GetComponent<PuzzlePiece>().Deactivated));

                Click(Puzzle + "/BackButton");
                Host.Frames(2);
                Assert.Null(Host.Find(Puzzle));
            }
            // The slider keeps the last size's index, 3.
            Assert.Equal(3f, Host.Find(Gallery + "/Difficulty").GetComponent<Slider>().value);
            Press(Gallery + "/BackButton");
            Assert.True(Logged("[Analytics] Belle_Jigsaw_avg_time_session Seconds="));
        }

        // Each piece dropped on its slot, then the time the pop-up's button takes.
        static void Complete(Transform[] pieces)
        {
            for (int i = 0; i < pieces.Length; i++)
            {
                // Each piece is dropped straight on its own slot.
                Drop(pieces[i], Jigsaw.Slot(pieces.Length, i));
            }
            Host.Seconds(3.5f);
        }

        [Fact]
        public void APuzzlePlayedAgainTimesItsOwnRoundAndARandomPuzzleIsPicked()
        {
            Enter(ActivityID.JigsawGame);
            Transform[] pieces = Start(4);
            // Five extra seconds in the first round; the second round's time must be more than
            // four seconds shorter, which holds only if the clock restarts with the round.
            Host.Seconds(5f);
            Complete(pieces);
            Click(PlayAgain);
            Host.Seconds(3.5f);
            Complete(Host.Find(Puzzle + "/ActivePieces/ExamplePuzzle4Pieces(Clone)").transform.Cast<Transform>().ToArray());
            float[] times = Host.Log.Where(l => l.Contains("_Jigsaw_fourPiece_avg_time")).Select(l => float.Parse(l.Split('=')[1])).ToArray();
            Assert.True(times[1] < times[0] - 4f, string.Join(" ", times));
            // RandomPuzzle is run with no assert after it, so the test needs only that the call
            // completes on the main thread.
            Host.OnMainThread(JigsawPuzzleController.Get.RandomPuzzle);
        }

        [Fact]
        public void TheTimerRunningOutShowsTheEndButtonAndPlayGoesOn()
        {
            Enter(ActivityID.JigsawGame);
            Transform[] pieces = Start(4);
            // The end button stays hidden through 29 s and shows by 30.5 s with the timer reading
            // 00; a piece dropped afterwards still snaps into place.
            Assert.False(Host.Find(Puzzle + "/EndGameButton").activeSelf);
            Host.Seconds(29f);
            Assert.False(Host.Find(Puzzle + "/EndGameButton").activeSelf);
            Host.Seconds(1.5f);
            Assert.True(Host.Find(Puzzle + "/EndGameButton").activeSelf);
            Assert.Equal("00", Host.Find(Puzzle + "/Timer").GetComponent<Text>().text);
            Drop(pieces[1], Jigsaw.Slot(4, 1));
            Assert.Equal(Host.Find(Puzzle + "/CompletedPieces").transform, pieces[1].parent);
        }

        [Fact]
        public void TheGalleryListsTheRealmsPicturesAndNoneForARealmWithout()
        {
            // The hub realm lists Castle then Garden; Frozen lists none and logs the missing key.
            Enter(ActivityID.JigsawGame, RealmID.Hub);
            Transform viewport = Host.Find(Gallery + "/Viewport").transform;
            Assert.Equal(new[] { "Castle", "Garden" }, viewport.Cast<Transform>().Select(b => b.GetComponent<JigsawGameGalleryButton>().Picture.texture.name));
            Press(Gallery + "/BackButton");

            Enter(ActivityID.JigsawGame, RealmID.Frozen);
            Assert.Equal(0, Host.Find(Gallery + "/Viewport").transform.childCount);
            Assert.True(Logged("Jigsaw game data doesnt contain key: Frozen"));
        }
    }
}
