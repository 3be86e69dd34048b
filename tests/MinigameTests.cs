/*
 * J31 entering and leaving a minigame, J32 catch, J33 swipe, J34 the music game and J42 the dev
 * scene, through the example's scenes: a trigger point's play pop-up (reused, without the event's realm change) enters the minigame's scene (in
 * the unbought realm only the free one; the painting game by its level select) and leaving returns;
 * the catcher follows keys and buttons within the play area at its depth, catches score and the
 * round ends keeping the best score before the scene reloads (from the hub, only its own); a swipe
 * to the object's side scores, once for a swipe while it moves or is hidden, and the first move
 * after the time ends input; pads cycle their tracks in the shared loop; the dev scene starts an
 * activity in a realm and unlocks Belle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test drives the example's scenes frame by frame through Host, then checks the active
    /// context id, the scene names, objects found by path and lines in the host log.
    /// </summary>
    public class MinigameTests : TestHost
    {
        static string Text(string path)
        {
            // Reads the string shown by the UI Text component on the object at the given path.
            return Host.Find(path).GetComponent<Text>().text;
        }

        // What an activity trigger point does when the player walks in: the activity and the play pop-up.
        static PlayMinigamePopUp WalkIntoTrigger(ActivityID activity)
        {
            // The pop-up is set inside the main-thread action and returned after OnMainThread, so
            // that action must have run by the time the call returns.
            PlayMinigamePopUp popUp = null;
            Host.OnMainThread(() =>
            {
                // The preview path is built from the enum's name, so CatchGame gives
                // "ActivityPreviews/CatchGame"; the unlock pop-up's image later shows a sprite of
                // that name.
                ActivityManager.Get.SetMinigame(activity, Vector3.zero, false, "ActivityPreviews/" + activity);
                CyteraSpecificPopups popUps = CalletorSingleton<CalletorPopUpHandler>.Get.GetTitleSpecificPopUps<CyteraSpecificPopups>();
                // Belle's realm has its own pop-up variant; every other realm, the event's
                // included, gets the hub's.
                popUp = RealmManager.Get.CurrentRealm == RealmID.Belle ? popUps.PlayMinigamePopUpBelle : popUps.PlayMinigamePopUpHub;
                popUp.Show();
                // This target context is only a default: tests that need another one, such as the
                // Library door, set it again after this call.
                popUp.SetUpGameContextId(GameContextId.ParentCorner, true);
            });
            return popUp;
        }

        [Fact]
        public void PlayOnAHubTriggersPopUpEntersItsMinigameAndExitReturns()
        {
            HubSteps.Boot();
            // The rig the player wore goes with him into the activity and back.
            Host.OnMainThread(CalletorSingleton<PlayerGlobals>.Get.RigHandler.ChangeRig);
            HubSteps.EnterThroughDoor("CatchGamePoint");
            GameContextManager contexts = CalletorSingleton<GameContextManager>.Get;
            Assert.Equal(GameContextId.Minigame, contexts.CurrentContextId);
            Assert.Equal("CatchGame", SceneManager.GetActiveScene().name);
            Assert.NotNull(Host.Find("CatchGame/Controller"));
            Assert.Null(Host.Find("Hub"));
            // Entering through the door logs both the gesture-opened and the first-interaction
            // analytics events.
            Assert.True(Logged("[Analytics] Hub_Gesture_opened Opened=1"));
            Assert.True(Logged("[Analytics] Hub_firstInteraction Name=CatchGame"));
            Assert.True(ActivityManager.Get.ShouldAwardStoryPage);

            // Exiting unloads the catch scene and brings the hub back.
            Press("CatchGame/Canvas/ExitButton");
            Assert.Equal(GameContextId.Hub, contexts.CurrentContextId);
            Assert.Null(Host.Find("CatchGame"));
            Assert.NotNull(Host.Find("Hub"));
            // The character comes back at x -30, standing 4 units before the door's z rather than
            // on the trigger.
            Assert.Equal(new Vector3(-30f, 0f, ExampleHost.Scenes.HubWorld.DoorZ - 4f), Host.Find(ExampleHost.Scenes.HubWorld.Character).transform.position);
            Assert.True(Host.Find(ExampleHost.Scenes.HubWorld.Character + "/Rig1").activeSelf);
        }

        [Fact]
        public void APlayPopUpStillLoadedAfterTheEventsActivityPointLeavesTheRealmForTheNextDoor()
        {
            HubSteps.Boot();
            PlayMinigamePopUp popUp = WalkIntoTrigger(ActivityID.CatchGame);
            // The event's point asks for its realm; the pop-up (an animated one still closing) then serves a room's door.
            Host.OnMainThread(() =>
            {
                // The realm change is set up first and the context after it; the asserts below
                // show the later set-up wins, because Library loads and the realm stays Hub.
                popUp.SetUpChangeRealm();
                popUp.SetUpGameContextId(GameContextId.Library);
            });
            Press(ExampleHost.Scenes.HubWorld.PlayPopUp + "/PlayButton");
            Assert.NotNull(Host.Find("Library"));
            Assert.Equal(RealmID.Hub, RealmManager.Get.CurrentRealm);
        }

        [Fact]
        public void InTheUnboughtRealmOnlyTheFreeMinigameIsEnteredAndTheOthersOfferTheUnlock()
        {
            GameContextManager contexts = Boot();
            // As in Belle's realm (its scene is the realms issue's).
            Host.OnMainThread(() => RealmManager.Get.CurrentRealm = RealmID.Belle);
            PlayMinigamePopUp popUp = WalkIntoTrigger(ActivityID.CatchGame);
            // CatchGame is not the free game, so play keeps the Hub context, closes the play
            // pop-up, shows the unlock pop-up with the game's image and logs no gesture event.
            Press(Host.PathOf(popUp.gameObject) + "/PlayButton");
            Assert.Equal(GameContextId.Hub, contexts.CurrentContextId);
            Assert.True(Host.Find(ExampleHost.Scenes.StartManagers.PopUps + "/PopupUnlockRealm(Clone)").activeSelf);
            Assert.False(popUp.gameObject.activeSelf);
            Assert.Equal("CatchGame", Host.Find(ExampleHost.Scenes.StartManagers.PopUps + "/PopupUnlockRealm(Clone)/Image").GetComponent<Image>().sprite.name);
            Assert.False(Logged("_Gesture_opened"));

            // The free one is remote config's, the jigsaw by default.
            popUp = WalkIntoTrigger(ActivityID.JigsawGame);
            // The jigsaw, which is free here, enters the Minigame context and its own scene.
            Press(Host.PathOf(popUp.gameObject) + "/PlayButton");
            Assert.Equal(GameContextId.Minigame, contexts.CurrentContextId);
            Assert.Equal("JigsawGame", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ThePaintingGameEntersItsLevelSelectAndLeavesFromThePictureScene()
        {
            GameContextManager contexts = Boot();
            // The hub minigame is chosen before the context change, and for painting that change
            // lands on the level select rather than the picture.
            ActivityManager.Get.SetHubMinigame(ActivityID.PaintingGame);
            Move(() => contexts.ChangeContext(GameContextId.Minigame));
            Assert.Equal("PaintingGameLevelSelect", SceneManager.GetActiveScene().name);

            Press("Gallery/Level0");
            Assert.NotNull(Host.Find("PaintingGame"));
            // Going back from the picture scene unloads it and returns all the way to the hub, not
            // to the level select.
            Move(contexts.GoToPreviousContext);
            Assert.Contains("[Scene] unloaded PaintingGame", Host.Log);
            Assert.Null(Host.Find("PaintingGame"));
            Assert.NotNull(Host.Find("Hub"));
        }

        // Holds the arrow key toward the lowest falling object above the catcher, frame by frame.
        static void Steer(float seconds)
        {
            Transform player = Host.Find("CatchGame/Player").transform;
            KeyCode held = KeyCode.None;
            for (float end = Time.time + seconds; Time.time < end;)
            {
                // Only children above the catcher count, and the lowest of them is the next to
                // land; if none is left, dx is 0 and no key is held.
                Transform target = Host.Find("CatchGame/Objects").transform.Cast<Transform>()
                    .Where(t => t.position.y > player.position.y).OrderBy(t => t.position.y).FirstOrDefault();
                float dx = target == null ? 0f : target.position.x - player.position.x;
                // The 0.2 dead zone stops the key flipping each frame near the target: dx 0.5
                // holds Right, dx -0.1 holds nothing.
                KeyCode key = dx > 0.2f ? KeyCode.RightArrow : dx < -0.2f ? KeyCode.LeftArrow : KeyCode.None;
                // Keys are changed only when the direction changes, so a held key is not pressed
                // again on every frame; on the first change KeyCode.None is the one released.
                if (key != held)
                {
                    HostInput.ReleaseKey(held);
                    HostInput.PressKey(key);
                    held = key;
                }
                Host.Frame();
            }
            // Releasing at the end keeps a held key from leaking into the steps that follow.
            HostInput.ReleaseKey(held);
        }

        [Fact]
        public void TheCatcherMovesByKeysAndButtonsWithinThePlayArea()
        {
            Host.Play(ExampleHost.Scenes.CatchGame.Name);
            Transform player = Host.Find("CatchGame/Player").transform;
            // A catcher placed in front keeps its depth.
            player.position = new Vector3(0f, -4f, 2f);
            HostInput.PressKey(KeyCode.RightArrow);
            Host.Seconds(1);
            // From x 0, one second of the right key should give about 3; five more seconds would
            // pass 8, so 8 is the edge the catcher is held to.
            Assert.InRange(player.position.x, 2.8f, 3.2f);
            Host.Seconds(5);
            Assert.Equal(8f, player.position.x, 3);

            // A left button held with the right key gives no move; released, the key moves on.
            Host.OnMainThread(() => HostPointer.Down(Host.Find("CatchGame/Canvas/LeftButton")));
            HostInput.ReleaseKey(KeyCode.RightArrow);
            Host.Seconds(1);
            // One second of the button moves the catcher from 8 back to about 5.
            Assert.InRange(player.position.x, 4.8f, 5.2f);
            HostInput.PressKey(KeyCode.RightArrow);
            Host.Seconds(1);
            Assert.InRange(player.position.x, 4.8f, 5.2f);
            Host.OnMainThread(() => HostPointer.Up(Host.Find("CatchGame/Canvas/LeftButton")));
            Host.Seconds(5);
            // With the button up, the still-held right key carries the catcher back to the edge at
            // 8 with y and depth unchanged.
            Assert.Equal(new Vector3(8f, -4f, 2f), player.position);
        }

        [Fact]
        public void CatchesScoreAndEachRoundKeepsTheBestScoreAndReloads()
        {
            // The high score is static, so it is reset here to make the first round's score the
            // best.
            ScoreHolder.HighScore = 0;
            Host.Play(ExampleHost.Scenes.CatchGame.Name);
            CatchGameData data = CatchGameController.Get.Data;
            // Steering stops with one second left, so the timer still reads "1".
            Steer(data.GameTime - 1f);
            Assert.Equal("1", Text("CatchGame/Canvas/Timer"));

            // Half a second past the end the timer is blank and the score stands; with the best
            // reset to 0, it also shows as the high score.
            Host.Seconds(1.5f);
            Assert.Equal("", Text("CatchGame/Canvas/Timer"));
            int score = int.Parse(Text("CatchGame/Canvas/Score"));
            Assert.True(score >= 5, "caught " + score);
            Assert.Equal(score.ToString(), Text("CatchGame/Canvas/HighScore"));
            // Objects falling at the end are kept, and a second later none has been added, so
            // spawning stops when the round ends.
            Transform[] falling = Host.Find("CatchGame/Objects").transform.Cast<Transform>().ToArray();
            Host.Seconds(1);
            Assert.Empty(Host.Find("CatchGame/Objects").transform.Cast<Transform>().Except(falling));
            Assert.Equal(1, Host.Log.Count(line => line == "[Scene] loaded CatchGame"));

            // Three seconds after the end the scene is new; a poorer round keeps the best.
            Host.Seconds(1.5f);
            // The second load comes about three seconds after the end: half a second, then one,
            // then one and a half.
            Assert.Equal(2, Host.Log.Count(line => line == "[Scene] loaded CatchGame"));
            Assert.Equal("0", Text("CatchGame/Canvas/Score"));
            Assert.Equal(0, Host.Find("CatchGame/Objects").transform.childCount);
            int best = ScoreHolder.HighScore;
            Assert.True(best >= score);
            // With the left key held the whole round, the catcher sits at the left edge and should
            // catch fewer than the best.
            HostInput.PressKey(KeyCode.LeftArrow);
            Host.Seconds(data.GameTime + 1f);
            Assert.True(int.Parse(Text("CatchGame/Canvas/Score")) < best);
            Assert.Equal(best.ToString(), Text("CatchGame/Canvas/HighScore"));
        }

        [Fact]
        public void ARoundEnteredFromTheHubEndsInTheNextWithTheOtherScenesKeptAndExitReturns()
        {
            HubSteps.Boot();
            HubSteps.EnterThroughDoor("CatchGamePoint");
            // This waits until four seconds before the round's end, then runs frames until
            // GameOver is set.
            Host.Seconds(CatchGameController.Get.Data.GameTime - 4);
            RunUntil(() => CatchGameController.Get.GameOver);
            Host.Frames(2);
            // A long frame (a hitch) past the three seconds runs every end queued: one only.
            Time.sFrameStep = 4f;
            Host.Frame();
            // The usual frame step is restored before any further frames run.
            Time.sFrameStep = 1f / 30f;
            Host.Frames(2);
            Assert.Equal(2, Host.Log.Count(line => line == "[Scene] loaded CatchGame"));
            Assert.Equal("CatchGame", SceneManager.GetActiveScene().name);
            Assert.False(CatchGameController.Get.GameOver);
            // Reloading the catch scene leaves the global managers loaded.
            Assert.NotNull(Host.Find("GlobalManagers/RealmManager"));

            Press("CatchGame/Canvas/ExitButton");
            Assert.Equal(GameContextId.Hub, CalletorSingleton<GameContextManager>.Get.CurrentContextId);
            Assert.NotNull(Host.Find("Hub"));
        }

        // A touch swipe across the screen, left or right.
        static void Swipe(float dx)
        {
            // Each swipe starts at the screen centre, moves by dx with a 20-pixel rise and ends,
            // one frame per phase.
            HostInput.SetTouch(0, new Vector2(960f, 540f), TouchPhase.Began);
            Host.Frame();
            HostInput.SetTouch(0, new Vector2(960f + dx, 560f), TouchPhase.Moved);
            Host.Frame();
            HostInput.SetTouch(0, new Vector2(960f + dx, 560f), TouchPhase.Ended);
            Host.Frame();
        }

        static float ActiveSide()
        {
            // The left object being active means the object is on the left (-1); otherwise it is
            // taken as the right (+1).
            return Host.Find("SwipeGame/Objects/LeftSideObject").activeSelf ? -1f : 1f;
        }

        [Fact]
        public void ASwipeToTheObjectsSideScoresAndTheFirstMoveAfterTheTimeEndsInput()
        {
            Host.Play(ExampleHost.Scenes.SwipeGame.Name);
            Host.Frame();
            SwipeGameData data = Host.Find("SwipeGame/Controller").GetComponent<SwipeGameController>().Data;
            // A swipe away from the object's side scores nothing, and after its animation both
            // objects are hidden.
            Swipe(-ActiveSide() * 400f);
            Host.Seconds(data.ObjectSwipeAnimTime + 0.1f);
            Assert.Equal("", Text("SwipeGame/Score"));
            Assert.False(Host.Find("SwipeGame/Objects/LeftSideObject").activeSelf || Host.Find("SwipeGame/Objects/RightSideObject").activeSelf);

            // After the spawn delay an object shows again, and a swipe toward its side scores 1
            // and shows the score pop-up.
            Host.Seconds(data.InitialSpawnDelay);
            Swipe(ActiveSide() * 400f);
            Host.Seconds(data.ObjectSwipeAnimTime + 0.2f);
            Assert.Equal("1", Text("SwipeGame/Score"));
            Assert.True(Host.Find("SwipeGame/ScorePopup").GetComponent<Text>().color.a > 0.5f);
            // Neither a swipe of 0 nor one of 50 pixels counts, so the score stays at 1 while the
            // pop-up fades out.
            Swipe(0f);
            Swipe(ActiveSide() * 50f);
            Host.Seconds(data.ScorePopupTime);
            Assert.Equal(0f, Host.Find("SwipeGame/ScorePopup").GetComponent<Text>().color.a, 2);
            Assert.Equal("1", Text("SwipeGame/Score"));

            // Once the game time is over the timer is empty but input is still on; the next swipe
            // still scores, making 2, and only then is input turned off.
            Host.Seconds(data.GameTime);
            Assert.Equal(0f, Host.Find("SwipeGame/RadialTimer").GetComponent<Image>().fillAmount, 2);
            Assert.True(Host.Find("SwipeGame/Controller").GetComponent<SwipeGameInputHandler>().enabled);
            Swipe(ActiveSide() * 400f);
            Host.Seconds(data.ObjectSwipeAnimTime + 0.1f);
            Assert.False(Host.Find("SwipeGame/Controller").GetComponent<SwipeGameInputHandler>().enabled);
            Assert.Equal("2", Text("SwipeGame/Score"));
        }

        [Fact]
        public void ASwipeWhileTheObjectMovesOrIsHiddenMovesNothing()
        {
            Host.Play(ExampleHost.Scenes.SwipeGame.Name);
            Host.Frame();
            SwipeGameData data = Host.Find("SwipeGame/Controller").GetComponent<SwipeGameController>().Data;
            // The side is read once: the second swipe arrives while the object still moves, and
            // the third after its animation, while it is hidden.
            float side = ActiveSide();
            Swipe(side * 400f);
            Swipe(side * 400f);
            Host.Seconds(data.ObjectSwipeAnimTime + 0.1f);
            Assert.Equal("1", Text("SwipeGame/Score"));
            Swipe(side * 400f);
            Host.Seconds(data.ObjectSwipeAnimTime + 0.1f);
            Assert.Equal("1", Text("SwipeGame/Score"));
        }

        [Fact]
        public void PadsCycleTheirTracksInTheSharedLoopAndLeavingRestoresTheMusic()
        {
            GameContextManager contexts = Boot();
            ActivityManager.Get.SetHubMinigame(ActivityID.MusicGame);
            Move(() => contexts.ChangeContext(GameContextId.Minigame));
            Assert.False(Host.Find("Audio/HubMusic").GetComponent<AudioSource>().isPlaying);
            // The pads live under a prefab clone named after the current realm, for example
            // "MusicGame/MusicGameHub(Clone)/".
            string pads = "MusicGame/MusicGame" + RealmManager.Get.CurrentRealm + "(Clone)/";
            AudioSource pad1 = Host.Find(pads + "Pad1").GetComponent<AudioSource>();
            AudioSource pad2 = Host.Find(pads + "Pad2").GetComponent<AudioSource>();
            MusicGameController controller = CalletorSingleton<MusicGameController>.Get;

            // Two clicks move pad1 to its second track, which turns the pad green, starts its
            // particles and, two frames later, its Animation2 state.
            Host.OnMainThread(() => HostPointer.Click(pad1.gameObject));
            Host.OnMainThread(() => HostPointer.Click(pad1.gameObject));
            Assert.Equal("Pad1Track2", pad1.clip.name);
            Assert.True(pad1.isPlaying);
            Assert.Equal(Color.green, pad1.GetComponent<Image>().color);
            Assert.True(Host.Find(pads + "Pad1/NotesParticles").activeSelf);
            Assert.Equal(Color.cyan, Host.Find(pads + "Pad1/QuaverParticles").GetComponent<ParticleSystem>().main.startColor.color);
            Host.Frames(2);
            Assert.True(pad1.transform.FindChild("Graphic").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Animation2"));

            Host.Seconds(5);
            Host.OnMainThread(() => HostPointer.Click(pad2.gameObject));
            // A pad started late joins at the shared loop's current time instead of at 0.
            Assert.Equal(controller.CurrentTime, pad2.time, 3);
            // Waiting until one second past the loop's length wraps the shared time to about 1,
            // and both pads are at that same point.
            Host.Seconds(MusicGameController.TRACK_TIME - controller.CurrentTime + 1f);
            Assert.InRange(controller.CurrentTime, 0.9f, 1.1f);
            Assert.Equal(controller.CurrentTime, pad1.time, 1);
            Assert.Equal(pad1.time, pad2.time, 3);

            // Two more clicks run pad1 past its tracks, back to silent: no clip, white and without
            // particles.
            Host.OnMainThread(() => HostPointer.Click(pad1.gameObject));
            Host.OnMainThread(() => HostPointer.Click(pad1.gameObject));
            Assert.False(pad1.isPlaying);
            Assert.Null(pad1.clip);
            Assert.Equal(Color.white, pad1.GetComponent<Image>().color);
            Assert.False(Host.Find(pads + "Pad1/NotesParticles").activeSelf);

            Press("MusicGame/ExitButton");
            // Leaving plays this music track, and the activity's average time is logged.
            Assert.True(Host.Find("Audio/BeautyAndTheBeastMusic").GetComponent<AudioSource>().isPlaying);
            Assert.True(Logged("_MusicActivity_avg_time Seconds="));
        }

        [Fact]
        public void TheDevSceneStartsTheChosenActivityInTheChosenRealmTheLastOneIncluded()
        {
            Boot();
            Press("Hub/FrontEnd/Menu/DevSceneButton");
            Assert.False(Host.Find("DevScene/DevUI/BuildLabel").activeSelf);
            Dropdown realms = Host.Find("DevScene/DevUI/Picker/RealmDropdown").GetComponent<Dropdown>();
            // The realm dropdown lists four realms, with ChristmasEvent last at index 3.
            Assert.Equal(new[] { "Hub", "Belle", "Frozen", "ChristmasEvent" }, realms.options.Select(o => o.text));

            Host.OnMainThread(() =>
            {
                // The activity dropdown's index is taken from the enum's value, so its options
                // must be in ActivityID's order.
                Host.Find("DevScene/DevUI/Picker/ActivityDropdown").GetComponent<Dropdown>().value = (int)ActivityID.MusicGame;
                realms.value = 3;
            });
            Press("DevScene/DevUI/Picker/SubmitButton");
            Assert.Equal(RealmID.ChristmasEvent, RealmManager.Get.CurrentRealm);
            // The music game loads its prefab for the chosen realm, showing the last realm can be
            // picked.
            Assert.NotNull(Host.Find("MusicGame/MusicGameChristmasEvent(Clone)"));

            Press("MusicGame/ExitButton");
            // Exit leaves the music game for the dev scene with loading finished; the catch button
            // there then enters with Belle as the realm.
            Assert.False(CalletorSingleton<LoadingScreen>.Get.IsLoading);
            Press("DevScene/DevUI/CatchGame");
            Assert.Equal(RealmID.Belle, RealmManager.Get.CurrentRealm);
            Assert.NotNull(Host.Find("CatchGame/Controller"));
        }

        [Fact]
        public void TheDevSceneUnlocksBelleAndItsUiHides()
        {
            GameContextManager contexts = Boot();
            Move(() => contexts.ChangeContext(GameContextId.DevScene));
            // The unlock button marks Belle as bought in the save's purchase history.
            Click("DevScene/DevUI/UnlockBelleButton");
            Assert.True(CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.PurchaseHistory.RealmPurchased[RealmID.Belle]);
            Click("DevScene/HideDevUIButton");
            Assert.False(Host.Find("DevScene/DevUI").activeSelf);
        }
    }
}
