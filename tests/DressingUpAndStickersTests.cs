/*
 * J40 dressing up and J41 stickers, entered from the start as minigames of the Belle realm: clothes
 * dragged off the bar snap to their points on the character, a hat flips, an item goes back to the
 * bar (dropped near it or closed), a drag along the bar scrolls it, the next background brings the
 * next set; the screenshot hides the UI and writes the JPEG and the gallery copy, or without photo
 * permission opens the go-to-parents pop-up. The stickers scene builds the realm's set; a sticker is
 * dragged, selected, pinch-scaled, flipped and deselected; stickers are drawn by height and go back
 * near the bar, off the screen or by their remove button; only the selected sticker on the canvas
 * scales, and a pinch ending after it is deselected leaves it draggable; restoring the saved places
 * drops the stickers without one and keeps the others tracked, with multi-touch on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test enters the dressing-up game through the inherited helpers (Enter, Drag, Click,
    /// Leave, Logged). It then checks scene state by hierarchy paths under the DressingUp root.
    /// </summary>
    public class DressingUpTests : MinigameTestHost
    {
        /// <summary>
        /// Content of the scroll bar. Its children are the slots of the current set, so the tests
        /// count and name them here.
        /// </summary>
        const string Bar = "DressingUp/CharacterSelection/Viewport/Content";
        /// <summary>
        /// Slot prefix for the first Belle set. An item's home slot is this prefix plus its name,
        /// and returned items are expected to be parented there again.
        /// </summary>
        const string Set1 = Bar + "/DressingUpGame/Stickers/Belle/StickerSet_1/";

        /// <summary>
        /// Looks up the slot by path and returns the draggable it exposes, so tests move the item
        /// and not the slot. The slot stays findable by the same path after its item leaves.
        /// </summary>
        static DressingUpGameDraggable Item(string name)
        {
            return Host.Find(Set1 + name).GetComponent<DressingUpGameSticker>().Draggable;
        }

        [Fact]
        public void ClothesSnapOnTheCharacterAHatFlipsItemsGoBackToTheBarAndTheNextBackgroundBringsTheNextSet()
        {
            Enter(ActivityID.DressingUpGame);
            // The first set opens with four slots and the Ballroom background. Both change once
            // the next background is picked further down.
            Assert.Equal(4, Host.Find(Bar).transform.childCount);
            Assert.Equal("Ballroom", Host.Find("DressingUp/Background").GetComponent<RawImage>().texture.name);
            DressingUpGameDraggable dress = Item("Dress_Gold"), shoes = Item("Shoes_Gold"), hat = Item("Hat_Tiara"), rose = Item("Object_Rose");
            Assert.Equal("Dress_Gold", dress.GetComponent<Image>().sprite.name);

            // The drop points are screen coordinates on the character. The asserts show that each
            // item ends under its own root at a fixed local offset (dress y -50, shoes y -380, hat
            // y 400), not at the point where it was dropped.
            Drag(dress, 1170f, 480f);
            Drag(shoes, 1140f, 190f);
            Drag(hat, 1180f, 920f);
            Assert.Equal(Host.Find("DressingUp/Character/DressRoot").transform, dress.transform.parent);
            Assert.Equal(new Vector3(0f, -50f, 0f), dress.transform.localPosition);
            Assert.Equal(Host.Find("DressingUp/Character/ShoesRoot").transform, shoes.transform.parent);
            Assert.Equal(new Vector3(0f, -380f, 0f), shoes.transform.localPosition);
            Assert.Equal(new Vector3(0f, 400f, 0f), hat.transform.localPosition);
            // Once placed, the hat ignores hits on pixels with alpha below 0.1. An item back in
            // the bar has this threshold at 0 again.
            Assert.Equal(0.1f, hat.GetComponent<Image>().alphaHitTestMinimumThreshold);

            // The hat's flip button mirrors it through a negative x scale. After the same button
            // is clicked on the dress, its x scale is still positive.
            Click(Host.PathOf(hat.gameObject) + "/FlipButton");
            Assert.True(hat.transform.localScale.x < 0f);
            Click(Host.PathOf(dress.gameObject) + "/FlipButton");
            Assert.True(dress.transform.localScale.x > 0f);

            // Dropped in open space, the rose is not moved under a character root. It keeps a free
            // local position of (-460,160,0).
            Drag(rose, 700f, 700f);
            Assert.Equal(new Vector3(-460f, 160f, 0f), rose.transform.localPosition);
            // A drop at x 230, by the bar, sends the rose home. Its parent goes back to its slot,
            // position and scale reset, its AlphaButton is disabled and the hit threshold returns
            // to 0.
            Drag(rose, 230f, 500f);
            Assert.Equal(Host.Find(Set1 + "Object_Rose").transform, rose.transform.parent);
            Assert.Equal(Vector3.zero, rose.transform.localPosition);
            Assert.Equal(Vector3.one, rose.transform.localScale);
            Assert.False(rose.GetComponent<AlphaButton>().enabled);
            Assert.Equal(0f, rose.GetComponent<Image>().alphaHitTestMinimumThreshold);
            // The close button on a placed item is the other way back to the bar.
            Click(Host.PathOf(shoes.gameObject) + "/CloseButton");
            Assert.Equal(Host.Find(Set1 + "Shoes_Gold").transform, shoes.transform.parent);

            // Two frames pass after the click before the new background and bar are checked.
            Click("DressingUp/Buttons/BackgroundButton");
            Host.Frames(2);
            Assert.Equal("Library", Host.Find("DressingUp/Background").GetComponent<RawImage>().texture.name);
            // Slot names are split on '/' and only the last part is compared. The second set has
            // just a dress and gloves.
            Assert.Equal(new[] { "Dress_Blue", "Hand_Gloves" }, Host.Find(Bar).transform.Cast<Transform>().Select(t => t.name.Split('/').Last()));
            // The dress root is empty after the switch, so items placed from the previous set do
            // not carry over.
            Assert.Equal(0, Host.Find("DressingUp/Character/DressRoot").transform.childCount);
            // Second-set items live under StickerSet_2. The gloves land under GlovesRoot at local
            // (150,-50,0).
            Drag(Host.Find(Bar + "/DressingUpGame/Stickers/Belle/StickerSet_2/Hand_Gloves").GetComponent<DressingUpGameSticker>().Draggable, 1300f, 470f);
            Assert.Equal(new Vector3(150f, -50f, 0f), Host.Find("DressingUp/Character/GlovesRoot/Draggable").transform.localPosition);

            Leave();
            // Only the message prefix is checked, because the number of seconds in the session
            // varies.
            Assert.True(Logged("[Analytics] Belle_DressUp_avg_time_session Seconds="));
        }

        [Fact]
        public void ADragAlongTheBarScrollsItAndLeavesTheItemInIt()
        {
            Enter(ActivityID.DressingUpGame);
            DressingUpGameDraggable dress = Item("Dress_Gold");
            // The bar's world y is taken before the drag to show that the content moved.
            float top = Host.Find(Bar).transform.position.y;
            // A drag that starts on an item and ends at x 230, still over the bar, scrolls the bar
            // down instead of taking the item out.
            Drag(dress, 230f, 600f);
            Assert.Equal(Host.Find(Set1 + "Dress_Gold").transform, dress.transform.parent);
            Assert.True(Host.Find(Bar).transform.position.y < top);
        }

        [Fact]
        public void TheScreenshotHidesTheUiWritesTheJpegAndTheGalleryCopyThenBringsTheUiBack()
        {
            Enter(ActivityID.DressingUpGame);
            Click("DressingUp/Buttons/ScreenShotButton");
            // Half a second in, the back button, the buttons and the selection bar are hidden, so
            // they are not in the picture. A second later the back button and the selection bar
            // are active again.
            Host.Seconds(0.5f);
            Assert.False(Host.Find("DressingUp/BackButton").activeSelf);
            Assert.False(Host.Find("DressingUp/Buttons").activeSelf);
            Assert.False(Host.Find("DressingUp/CharacterSelection").activeSelf);
            Host.Seconds(1f);
            Assert.True(Host.Find("DressingUp/BackButton").activeSelf);
            Assert.True(Host.Find("DressingUp/CharacterSelection").activeSelf);
            Assert.True(Logged("[Analytics] Belle_DressUp_images_saved Saved=1"));

            // The saved file is reloaded by name through ScreenShotManager and measures 1024x768.
            // The gallery copy has the screen's size instead, so the two files are written at
            // different resolutions.
            Texture2D shot = ScreenShotManager.LoadScreenShot(Path.GetFileName(CalletorSingleton<ScreenShotManager>.Get.GetFilePath()));
            Assert.Equal(new[] { 1024, 768 }, new[] { shot.width, shot.height });
            // Single() also requires that exactly one file is in MyScreenshots.
            string gallery = Directory.GetFiles(Path.Combine(Settings.PersistentDataPath, "Gallery", "MyScreenshots")).Single();
            // The 2x2 size is only a start, because LoadImage replaces it with the decoded image's
            // size.
            Texture2D copy = new Texture2D(2, 2);
            Assert.True(copy.LoadImage(File.ReadAllBytes(gallery)));
            Assert.Equal(new[] { Settings.ScreenWidth, Settings.ScreenHeight }, new[] { copy.width, copy.height });
        }

        [Fact]
        public void WithoutPhotoPermissionTheScreenshotOpensTheGoToParentsCornerPopUpInstead()
        {
            // Denied permission is signalled through this environment variable. It is cleared in
            // finally, so a failing step cannot leave later tests without permission.
            Environment.SetEnvironmentVariable("UNITY_ANDROID_PERMISSION", "denied");
            try
            {
                Enter(ActivityID.DressingUpGame);
                Click("DressingUp/Buttons/ScreenShotButton");
                Host.Seconds(2f);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_ANDROID_PERMISSION", null);
            }
            // The pop-up is cloned under the global pop-ups and the UI stays visible. No file path
            // is recorded and no Gallery folder is created, so nothing is written.
            Assert.True(Host.Find("GlobalManagers/UI/PopUps/PopupGoToParentsCorner(Clone)").activeSelf);
            Assert.True(Host.Find("DressingUp/BackButton").activeSelf);
            Assert.Null(CalletorSingleton<ScreenShotManager>.Get.GetFilePath());
            Assert.False(Directory.Exists(Path.Combine(Settings.PersistentDataPath, "Gallery")));
        }
    }

    /// <summary>
    /// Runs the stickers game with the platform set to Android. The constructor sets it and Dispose
    /// restores it.
    /// </summary>
    public class StickersTests : MinigameTestHost
    {
        const string Bar = "Stickers/StickerBar/Viewport/Content";
        /// <summary>
        /// Placed stickers are reparented under this root. Tests count its children and reach the
        /// selected sticker as its child named Draggable.
        /// </summary>
        const string Canvas = "Stickers/StickersRoot";

        public StickersTests()
        {
            // xUnit builds a new instance for each test, so every test starts on Android.
            Settings.Platform = RuntimePlatform.Android;
        }

        public override void Dispose()
        {
            // The platform is reset before the base cleanup, so later tests see the desktop
            // platform again.
            Settings.Platform = RuntimePlatform.LinuxPlayer;
            base.Dispose();
        }

        static StickersGameDraggable Sticker(string name)
        {
            return Host.Find(Bar + "/StickersGame/Stickers/Belle/" + name).GetComponent<StickersGameSticker>().Draggable;
        }

        // Two fingers move apart from one gap to another, then lift.
        static void Pinch(float fromGap, float toGap)
        {
            // The fingers sit on either side of x 1000 at y 500. Pinch(400,600) starts them at 800
            // and 1200, moves them to 795 and 1205, then to 700 and 1300, and ends them there.
            // Each step gets its frames so the game sees every phase.
            HostInput.SetTouch(0, new Vector2(1000f - fromGap / 2f, 500f), TouchPhase.Began);
            HostInput.SetTouch(1, new Vector2(1000f + fromGap / 2f, 500f), TouchPhase.Began);
            Host.Frame();
            foreach (float gap in new[] { fromGap + 10f, toGap })
            {
                HostInput.SetTouch(0, new Vector2(1000f - gap / 2f, 500f), TouchPhase.Moved);
                HostInput.SetTouch(1, new Vector2(1000f + gap / 2f, 500f), TouchPhase.Moved);
                Host.Frames(2);
            }
            HostInput.SetTouch(0, new Vector2(1000f - toGap / 2f, 500f), TouchPhase.Ended);
            HostInput.SetTouch(1, new Vector2(1000f + toGap / 2f, 500f), TouchPhase.Ended);
            Host.Frames(2);
        }

        [Fact]
        public void TheRealmsSetIsBuiltAndAStickerIsDraggedSelectedPinchScaledFlippedAndDeselected()
        {
            Enter(ActivityID.StickersGame);
            // The realm's three stickers are built in this order, identified by the sprite on
            // their active image.
            Assert.Equal(new[] { "Rose", "Teapot", "Candlestick" }, Host.Find(Bar).transform.Cast<Transform>().Select(t => t.GetComponent<StickersGameSticker>().ActiveImage.sprite.name));
            RawImage background = Host.Find("Stickers/Background").GetComponent<RawImage>();
            string first = background.texture.name;
            // The starting background is one of two. The background button must switch to the
            // other one, which is checked at the end.
            Assert.Contains(first, new[] { "Castle", "Garden" });

            StickersGameDraggable rose = Sticker("Rose");
            // Unlike dressing-up items, a sticker lands on the canvas exactly at the drop point in
            // world space. It becomes selected and shows its glow and remove button.
            Drag(rose, 900f, 600f);
            Assert.Equal(Host.Find(Canvas).transform, rose.transform.parent);
            Assert.Equal(new Vector3(900f, 600f, 0f), rose.transform.position);
            Assert.True(rose.IsSlected());
            Assert.True(Host.Find(Canvas + "/Draggable/Glow").activeSelf);
            Assert.True(Host.Find(Canvas + "/Draggable/RemoveButton").activeSelf);

            Pinch(400f, 600f);
            // The 400-to-600 pinch scales the selected sticker to 1.9. Afterwards the draggable is
            // enabled again, so the sticker can still be moved.
            Assert.Equal(1.9f, rose.transform.localScale.y, 3);
            Assert.True(rose.enabled);
            // A click on the selected sticker flips it. The x scale turns negative and keeps the
            // pinched size.
            Click(Canvas + "/Draggable");
            Assert.Equal(-1.9f, rose.transform.localScale.x, 3);

            // A click on the background deselects the sticker, and one frame passes before the
            // check.
            Click("Stickers/Background");
            Host.Frame();
            Assert.False(rose.IsSlected());
            Assert.False(Host.Find(Canvas + "/Draggable/Glow").activeSelf);
            Click("Stickers/BackgroundButton");
            Assert.NotEqual(first, background.texture.name);
        }

        [Fact]
        public void StickersAreDrawnByHeightAndGoBackNearTheBarOffTheScreenOrByTheirRemoveButton()
        {
            Enter(ActivityID.StickersGame);
            StickersGameDraggable rose = Sticker("Rose"), teapot = Sticker("Teapot"), candlestick = Sticker("Candlestick");
            // Stickers are ordered by height. The rose, placed higher at y 700, sits before the
            // teapot at y 300, so the teapot draws on top.
            Drag(rose, 900f, 700f);
            Drag(teapot, 1200f, 300f);
            Assert.True(rose.transform.GetSiblingIndex() < teapot.transform.GetSiblingIndex());
            // Moving the rose below the teapot moves it after the teapot in sibling order.
            Drag(rose, 900f, 200f);
            Assert.True(rose.transform.GetSiblingIndex() > teapot.transform.GetSiblingIndex());

            // A drop by the bar at x 300 returns the rose to its slot at local zero. A drop at x
            // 2100, off the screen, returns the teapot too.
            Drag(rose, 300f, 500f);
            Assert.True(rose.IsInScrollBar);
            Assert.Equal(Vector3.zero, rose.transform.localPosition);
            Drag(teapot, 2100f, 540f);
            Assert.True(teapot.IsInScrollBar);

            Drag(candlestick, 1000f, 500f);
            Click(Canvas + "/Draggable");
            Assert.True(candlestick.transform.localScale.x < 0f);
            // The remove button returns the flipped candlestick with its scale reset to one, which
            // leaves the canvas empty.
            Click(Canvas + "/Draggable/RemoveButton");
            Assert.True(candlestick.IsInScrollBar);
            Assert.Equal(Vector3.one, candlestick.transform.localScale);
            Assert.Equal(0, Host.Find(Canvas).transform.childCount);
        }

        [Fact]
        public void APinchEndingAfterTheStickerIsDeselectedGivesItsDraggingBack()
        {
            Enter(ActivityID.StickersGame);
            StickersGameDraggable rose = Sticker("Rose");
            Drag(rose, 900f, 600f);
            // Two touches pinch over the placed rose. The background is clicked just before the
            // Ended frame, so the sticker is deselected while the pinch is still running.
            foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Moved, TouchPhase.Ended })
            {
                if (phase == TouchPhase.Ended)
                {
                    Click("Stickers/Background");
                }
                HostInput.SetTouch(0, new Vector2(800f, 500f), phase);
                HostInput.SetTouch(1, new Vector2(1200f, 500f), phase);
                Host.Frame();
            }
            Host.Frames(2);
            Assert.False(rose.IsSlected());
            // The pinch that ends on a deselected sticker still enables its draggable again.
            Assert.True(rose.enabled);
        }

        [Fact]
        public void RestoringDropsTheStickersWithoutAPlaceAndTheOthersStayTrackedAndPinchable()
        {
            Enter(ActivityID.StickersGame);
            StickersGameDraggable rose = Sticker("Rose");
            Drag(rose, 900f, 600f);
            // Save and restore run on the main thread with the same argument. Only the rose was
            // placed.
            Host.OnMainThread(() =>
            {
                StickersGameDraggable.SaveAllPositionsOnCanvas(0);
                StickersGameDraggable.RestoreAllPositionsOnCanvas(0);
            });
            Host.Frame();
            // The teapot had no saved place, so its draggable is gone from the bar after
            // restoring.
            Assert.Null(Host.Find(Bar + "/StickersGame/Stickers/Belle/Teapot/Draggable"));
            // Multi-touch stays on after restoring, so pinches still work.
            Assert.True(Input.multiTouchEnabled);
            Host.OnMainThread(() => StickersGameDraggable.RestoreAllPositionsOnCanvas(0));
            GameObject copy = null;
            // The copy is made after a second restore. Both the rose and the copy are expected
            // back from AllDraggables, in that order, so objects created later are tracked too.
            Host.OnMainThread(() => copy = UnityEngine.Object.Instantiate(rose.gameObject, rose.transform.parent));
            Assert.Equal(new[] { rose.gameObject, copy }, StickersGameDraggable.AllDraggables());
        }

        [Fact]
        public void OnlyTheSelectedStickerOnTheCanvasIsScaledByPinchOrTheZoomButtons()
        {
            Enter(ActivityID.StickersGame);
            StickersGameDraggable rose = Sticker("Rose"), teapot = Sticker("Teapot");
            // A sticker still in the bar is not scaled by its zoom button, and no zoom analytics
            // are logged.
            Click(Host.PathOf(rose.gameObject) + "/ScaleUpButton");
            Host.Seconds(0.5f);
            Assert.Equal(Vector3.one, rose.transform.localScale);
            Assert.False(Logged("_Stickers_zoom_total"));

            Drag(rose, 900f, 700f);
            Drag(teapot, 1200f, 300f);
            // The teapot was dropped last and is the selected one. Only it grows under the pinch,
            // while the rose keeps scale one.
            Pinch(400f, 600f);
            Assert.Equal(Vector3.one, rose.transform.localScale);
            Assert.Equal(1.9f, teapot.transform.localScale.y, 3);

            // Both placed stickers sit on the canvas under the same name. The button is therefore
            // picked from the teapot's own children instead of being found by path.
            Host.OnMainThread(() => HostPointer.Click(teapot.transform.Cast<Transform>().Single(t => t.name == "ScaleUpButton").gameObject));
            Host.Seconds(0.1f);
            Assert.True(teapot.transform.localScale.y > 1.9f);
            // Each press of the zoom button is counted in analytics.
            Assert.True(Logged("[Analytics] Belle_Stickers_zoom_total Pressed=1"));
        }
    }
}
