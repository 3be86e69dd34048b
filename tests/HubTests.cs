/*
 * J22 the hub world and J23 its rooms, from the boot of a returning player (the hub's onboarding is
 * another job): Play hands control to the player, who walks to the tapped ground, wraps past the
 * edges, brings in the event room's camera, taps the props, and walks into the trigger points whose
 * pop-up's Play opens the rooms and the story book; the rooms show their views and
 * return, the TV cycles its clips and address (or shows its no-internet pop-up), the music carousel
 * centres and plays the swiped or tapped track, and the buy button shows while the realm is unbought.
 */
using Cinemachine;
using ExampleHost.Scenes;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Video;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    public class HubWorldTests : TestHost
    {
        [Fact]
        public void PlayHandsControlToThePlayerWhoWalksToTheTappedGroundAndBackReturnsToTheMenu()
        {
            // Boot(false) stops at the menu without pressing Play. The first tap is a check that
            // the ground ignores taps while the menu is up: a second later the player has not left
            // the origin.
            HubSteps.Boot(false);
            Transform player = Host.Find(HubWorld.Character).transform;
            NavMeshAgent agent = player.GetComponent<NavMeshAgent>();
            HubSteps.Tap(1440, 540);
            Host.Seconds(1);
            Assert.Equal(Vector3.zero, player.position);

            // Pressing Play hides the menu and shows the back button. From then on a tap moves the
            // player.
            Click(Hub.Root + "/FrontEnd/Menu/PlayButton");
            Assert.False(Host.Find(Hub.Root + "/FrontEnd/Menu").activeSelf);
            Assert.True(Host.Find(Hub.Root + "/FrontEnd/BackButton").activeSelf);
            HubSteps.Tap(1440, 540);
            // The destination is read straight after the tap's frames, so it is set on the tap
            // itself and does not wait for the player to move.
            Vector3 target = agent.destination;
            // The screen's middle row meets the ground 22 units ahead of the camera, which sits 20 behind.
            Assert.Equal(1.98f, target.z, 2);
            // Only the sign and a lower bound of x are checked: a tap at screen x 1440 puts the
            // target more than 10 units out on the positive side.
            Assert.True(target.x > 10f);
            // One second in, the walk is under way: the rig has Walk on and Idle off, and the
            // trail plays its moving loop at full volume.
            Host.Seconds(1);
            Animator rig = Host.Find(HubWorld.Character + "/Rig").GetComponent<Animator>();
            AudioSource trail = Host.Find(HubWorld.Character + "/ParticlesTrail").GetComponent<AudioSource>();
            Assert.True(rig.GetBool("Walk") && !rig.GetBool("Idle"));
            Assert.Equal("SFX_ParticleLoop", trail.clip.name);
            Assert.Equal(1f, trail.volume, 2);

            // Six more seconds are enough for the agent to arrive within 0.01 units. The rig then
            // swaps back to Idle and the trail to its idle loop.
            Host.Seconds(6);
            Assert.True(Vector3.Distance(target, player.position) < 0.01f);
            Assert.True(rig.GetBool("Idle") && !rig.GetBool("Walk"));
            Assert.Equal("SFX_ParticleLoopIdle", trail.clip.name);
            // The player camera tracks the player's x to three decimals once the walk has ended.
            Assert.Equal(player.position.x, Host.Find(Hub.Root + "/Cameras/PlayerCamera").transform.position.x, 3);
            // The trail keeps moving around the standing player, so one frame is enough to change
            // its position.
            Vector3 orbit = trail.transform.position;
            Host.Frames(1);
            Assert.NotEqual(orbit, trail.transform.position);

            // Back brings the menu up again and disables the NavMeshAgent, so taps can no longer
            // move the player.
            Click(Hub.Root + "/FrontEnd/BackButton");
            Assert.True(Host.Find(Hub.Root + "/FrontEnd/Menu").activeSelf);
            Assert.False(agent.enabled);
            // The parents' corner button is reachable from the menu again and opens the age check
            // as a clone under the start managers' pop-up root.
            Click(Hub.Root + "/FrontEnd/Menu/ParentsCornerButton");
            Assert.True(Host.Find(StartManagers.PopUps + "/AgeVerification(Clone)").activeSelf);
            // Only the prefix of the session-time event is matched, because the seconds differ
            // from run to run.
            Assert.True(Logged("[Analytics] Hub_avg_time_per_session Seconds="));
        }

        [Fact]
        public void WalkingPastEitherEdgeWarpsThePlayerToTheOtherSideStillHeadingOn()
        {
            HubSteps.Boot();
            Transform player = Host.Find(HubWorld.Character).transform;
            NavMeshAgent agent = player.GetComponent<NavMeshAgent>();
            // The same steps run for each edge: side 1 is the right edge and side -1 the left.
            foreach (float side in new[] { 1f, -1f })
            {
                // At x = ±85 the player stands close to the edge. Two frames let the agent take up
                // the new position before the tap.
                player.position = new Vector3(side * 85f, 0f, 0f);
                Host.Frames(2);
                // The tap at the screen's outer column on that side (x 1900 or 20) lands beyond
                // WrapHalfWidth, which the next assertion checks.
                HubSteps.Tap(side > 0 ? 1900 : 20, 540);
                Vector3 target = agent.destination;
                Assert.True(side * target.x > HubWorld.WrapHalfWidth);

                // The destination goes over with the player: the warped place plus what was left past the edge.
                Host.Seconds(3);
                // For side 1 and a target at x = W + 5, where W is WrapHalfWidth, wrapped = W + 5
                // − 2W = −W + 5, which is 5 units inside the far edge. For side -1 the signs flip.
                float wrapped = target.x - side * 2f * HubWorld.WrapHalfWidth;
                // After three seconds the player has crossed the edge and stands beyond −70 on the
                // other side (for side 1). The destination already points at the wrapped place.
                Assert.True(side * player.position.x < -70f);
                Assert.InRange(agent.destination.x, wrapped - 0.2f, wrapped + 0.2f);
                // Eight more seconds bring the player to the wrapped destination within 0.2 units.
                Host.Seconds(8);
                Assert.InRange(player.position.x, wrapped - 0.2f, wrapped + 0.2f);
            }
        }

        [Fact]
        public void TheEventRoomCameraTakesOverNearTheRoomAndThePlayerCameraComesBack()
        {
            HubSteps.Boot();
            Transform player = Host.Find(HubWorld.Character).transform;
            // The two virtual cameras hand over by priority: the live one holds 10 and the other
            // holds 0.
            CinemachineVirtualCamera room = Host.Find(Hub.Root + "/Cameras/ChristmasRoomCamera").GetComponent<CinemachineVirtualCamera>();
            CinemachineVirtualCamera follow = Host.Find(Hub.Root + "/Cameras/PlayerCamera").GetComponent<CinemachineVirtualCamera>();

            // Two ways out are tried: moving along x to −40, and staying at x −60 while stepping
            // back to z −6, toward the camera.
            foreach (Vector3 away in new[] { new Vector3(-40f, 0f, 0f), new Vector3(-60f, 0f, -6f) })
            {
                // The player is put at x −60, inside the room's stretch. Two frames let the
                // handover run.
                player.position = new Vector3(-60f, 0f, 0f);
                Host.Frames(2);
                Assert.Equal(10, room.Priority);
                Assert.Equal(0, follow.Priority);
                // The room camera looks at the player only while it is live. Its LookAt is null
                // after leaving, so the second pass checks that it is set again on each entry.
                Assert.Same(player, room.LookAt);
                // The main camera sits exactly on the room camera, so the handover has finished
                // within the two frames.
                Assert.Equal(room.transform.position, Camera.main.transform.position);

                // Leaving the room's stretch, or coming back toward the camera out of the room.
                player.position = away;
                Host.Frames(2);
                Assert.Equal(0, room.Priority);
                Assert.Equal(10, follow.Priority);
                Assert.Null(room.LookAt);
                Assert.Equal(follow.transform.position, Camera.main.transform.position);
            }
        }

        [Fact]
        public void PropsAnswerTapsWithMusicSoundAnimationAndTheHubsAnalytics()
        {
            HubSteps.Boot();
            ParticleSystem notes = Host.Find(Hub.Root + "/Gramophone/Notes").GetComponent<ParticleSystem>();
            (string track, Color colour)[] turns = { ("Forest", Color.green), ("GastonAndBelle", Color.blue), ("SummerDay", Color.yellow), ("BeautyAndTheBeastMusic", Color.red) };
            foreach ((string track, Color colour) in turns)
            {
                // Each click moves the gramophone on to the next track. Two seconds give the track
                // time to start and the notes time to take its colour.
                Click(Hub.Root + "/Gramophone");
                Host.Seconds(2);
                Assert.True(Host.Find("Audio/" + track).GetComponent<AudioSource>().isPlaying, track);
                Assert.Equal(colour, notes.main.startColor.color);
            }
            // Four clicks add up to four interactions. The first tap on any prop also sets the
            // save data's first-interaction flag.
            Assert.True(Logged("[Analytics] Hub_gramophone_total Interactions=4"));
            Assert.True(CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.IsUserFirstInteractOnHub);

            Animator broom = Host.Find(Hub.Root + "/Broom").GetComponent<Animator>();
            // A broom click sets Play on its animator and plays its sound on the first one-shot
            // source. About 1.3 seconds later Play is off again.
            Click(Hub.Root + "/Broom");
            Assert.True(broom.GetBool("Play"));
            Assert.True(Logged("[Audio] OneShot1 plays SFX_Broom"));
            Host.Seconds(1.3f);
            Assert.False(broom.GetBool("Play"));
            Assert.True(Logged("[Analytics] Hub_broom_total Interactions=1"));
            // Only one first-interaction line is logged across both props, and it names the
            // gramophone, the first prop tapped.
            Assert.Single(Host.Log, line => line.Contains("Hub_firstInteraction"));
            Assert.True(Logged("Hub_firstInteraction Name=Gramophone"));

            GameObject flame = Host.Find(Hub.Root + "/Candle/Flame");
            // The candle toggles its flame on each click, with a separate sound for off and for
            // on.
            Click(Hub.Root + "/Candle");
            Assert.False(flame.activeSelf);
            Click(Hub.Root + "/Candle");
            Assert.True(flame.activeSelf);
            Assert.True(Logged("plays SFX_CandleOff") && Logged("plays SFX_CandleOn"));

            AudioSource musicBox = Host.Find(Hub.Root + "/MusicBox").GetComponent<AudioSource>();
            // The music box alternates between its two tunes: the third click is back on tune 1.
            // Each click starts playback at once, with no frames waited.
            foreach (string tune in new[] { "MusicBoxTune1", "MusicBoxTune2", "MusicBoxTune1" })
            {
                Click(Hub.Root + "/MusicBox");
                Assert.True(musicBox.isPlaying && musicBox.clip.name == tune, tune);
            }

            Transform record = Host.Find(Hub.Root + "/Gramophone/Record").transform;
            float turned = record.eulerAngles.y;
            // Over ten frames the record turns by 8 degrees about y, which is 0.8 degrees a frame
            // in this host.
            Host.Frames(10);
            Assert.Equal(turned + 8f, record.eulerAngles.y, 2);
        }

        [Fact]
        public void TriggerPointsOpenThePlayPopUpWhileThePlayerIsIn()
        {
            HubSteps.Boot();
            // WalkInto places the player on the door's trigger point. The pop-up appears while the
            // player stays there.
            HubSteps.WalkInto("LibraryDoor");
            Assert.Equal("Play", PopUpText());
            // Walking back to the origin leaves the trigger, and the pop-up is no longer found.
            HubSteps.WalkTo(Vector3.zero);
            Assert.Null(Host.Find(HubWorld.PlayPopUp));
            HubSteps.WalkInto("StoryBookDoor");
            // The story book's trigger point reuses the pop-up path with its own label.
            Assert.Equal("Explore", PopUpText());
        }

        /// <summary>
        /// Reads the label of the pop-up currently found at HubWorld.PlayPopUp. It throws if no
        /// pop-up is open.
        /// </summary>
        static string PopUpText()
        {
            return Host.Find(HubWorld.PlayPopUp + "/Text").GetComponent<UnityEngine.UI.Text>().text;
        }
    }

    public class HubRoomsTests : TestHost
    {
        [Fact]
        public void EachRoomOpensFromItsDoorWithItsViewAndReturnsToTheHubInPlay()
        {
            // Each row gives the door, the room's scene root, its UI view (null for the TV, which
            // has none checked), and the button that leaves the room. The TV is left by
            // ConfirmButton.
            HubSteps.Boot();
            (string door, string scene, string view, string back)[] rooms =
            {
                ("LibraryDoor", "Library", "HubLibraryUi", "Library/Canvas/BackButton"), ("GalleryDoor", "Gallery", "HubGallery", "Gallery/Canvas/BackButton"),
                ("DictionaryDoor", "Dictionary", "HubDictionary", "Dictionary/Canvas/BackButton"), ("TVDoor", "TV", null, "TV/Canvas/ConfirmButton")
            };
            foreach ((string door, string scene, string view, string back) in rooms)
            {
                // Entering a room loads its scene root and removes the hub's root.
                HubSteps.EnterThroughDoor(door);
                Assert.NotNull(Host.Find(scene));
                Assert.Null(Host.Find(Hub.Root));
                Assert.True(view == null || Host.Find(StartManagers.UiRoot + "/UserInterface/" + view + "/View").activeSelf, view);

                // After leaving, the context is back to Hub with the room's view hidden. The menu
                // stays hidden and the agent enabled, so the player returns in play and not at the
                // menu.
                Press(back);
                Assert.Null(Host.Find(scene));
                Assert.Equal(GameContextId.Hub, CalletorSingleton<GameContextManager>.Get.CurrentContextId);
                Assert.True(view == null || !Host.Find(StartManagers.UiRoot + "/UserInterface/" + view + "/View").activeSelf, view);
                Assert.False(Host.Find(Hub.Root + "/FrontEnd/Menu").activeSelf);
                Assert.True(Host.Find(HubWorld.Character).GetComponent<NavMeshAgent>().enabled);
            }
            // Only the TV visit counts as a television interaction, once, along with its time
            // event.
            Assert.True(Logged("[Analytics] Hub_television_total Interactions=1"));
            Assert.True(Logged("[Analytics] Hub_television_time Seconds="));
        }

        [Fact]
        public void TheLibraryLeadsToTheStoryBookAndBackAndTheGalleryToTheColouringGameAndBack()
        {
            HubSteps.Boot();
            HubSteps.EnterThroughDoor("LibraryDoor");
            // The story button switches the context to Storybook. The book's back button returns
            // to Hub and unloads the book.
            Press("Library/Canvas/StoryButton");
            Assert.Equal(GameContextId.Storybook, CalletorSingleton<GameContextManager>.Get.CurrentContextId);
            Assert.NotNull(Host.Find("StoryBook"));
            Press("StoryBook/BookCanvas/BackButton");
            Assert.Equal(GameContextId.Hub, CalletorSingleton<GameContextManager>.Get.CurrentContextId);
            Assert.Null(Host.Find("StoryBook"));

            HubSteps.EnterThroughDoor("GalleryDoor");
            // The colouring button starts the ColoringGame activity as a minigame context.
            Press("Gallery/Canvas/ColoringButton");
            Assert.Equal(GameContextId.Minigame, CalletorSingleton<GameContextManager>.Get.CurrentContextId);
            Assert.Equal(ActivityID.ColoringGame, ActivityManager.Get.CurrentMiniGame);
            Assert.NotNull(Host.Find("ColoringGame"));
            // Exiting the colouring game goes back to the Gallery context rather than the Hub,
            // with loading finished by the time Press returns.
            Press("ColoringGame/ExitButton");
            Assert.Equal(GameContextId.Gallery, CalletorSingleton<GameContextManager>.Get.CurrentContextId);
            Assert.False(CalletorSingleton<LoadingScreen>.Get.IsLoading);
        }

        [Fact]
        public void TheTvPlaysItsNextClipsThenItsAddressThenStartsAgain()
        {
            HubSteps.Boot();
            // The TV is entered by switching context straight to JukeBox, without a door. It
            // starts on TvClip1.
            HubSteps.Enter(GameContextId.JukeBox);
            VideoPlayer screen = Host.Find("TV/Screen").GetComponent<VideoPlayer>();
            Click("TV/Canvas/NextButton");
            // Two frames let the video player prepare. The clip must be both prepared and playing.
            Host.Frames(2);
            Assert.Equal("TvClip2", screen.clip.name);
            Assert.True(screen.isPlaying && screen.isPrepared);

            // The second Next moves from clips to the address: the source becomes Url with
            // HubRooms.VideoUrl. With the network reachable, no pop-up shows.
            Click("TV/Canvas/NextButton");
            Host.Frames(2);
            Assert.Equal(VideoSource.Url, screen.source);
            Assert.Equal(HubRooms.VideoUrl, screen.url);
            Assert.True(screen.isPlaying && screen.isPrepared);
            Assert.False(Host.Find("TV/Canvas/NoInternetPopup").activeSelf);

            // The third Next starts the cycle again from the first clip. The source switch is
            // checked without waiting a frame.
            Click("TV/Canvas/NextButton");
            Assert.Equal(VideoSource.VideoClip, screen.source);
            Assert.Equal("TvClip1", screen.clip.name);
        }

        [Fact]
        public void WithoutTheInternetTheTvShowsItsPopUpInsteadOfTheAddressAndStaysOnTheClip()
        {
            // The network is marked unreachable for this test only. The finally block restores it
            // for the tests that follow.
            Settings.InternetReachability = NetworkReachability.NotReachable;
            try
            {
                HubSteps.Boot();
                HubSteps.Enter(GameContextId.JukeBox);
                VideoPlayer screen = Host.Find("TV/Screen").GetComponent<VideoPlayer>();
                Click("TV/Canvas/NextButton");
                // The second press would open the address. Instead the pop-up shows and the player
                // stays on TvClip2.
                Click("TV/Canvas/NextButton");
                Assert.True(Host.Find("TV/Canvas/NoInternetPopup").activeSelf);
                Assert.Equal(VideoSource.VideoClip, screen.source);
                Assert.Equal("TvClip2", screen.clip.name);

                // The index went back: the next press tries the address again.
                Host.Find("TV/Canvas/NoInternetPopup").SetActive(false);
                Click("TV/Canvas/NextButton");
                Assert.True(Host.Find("TV/Canvas/NoInternetPopup").activeSelf);
                // The video player's url is still unset, so the address was never handed to it.
                Assert.Equal("", screen.url);
            }
            finally
            {
                Settings.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        [Fact]
        public void TheCarouselCentresTheSwipedOrTappedTrackAndPlaysIt()
        {
            HubSteps.Boot();
            HubSteps.Enter(GameContextId.JukeBox);
            ScrollViewSnap carousel = Host.Find("TV/Canvas/Carousel").GetComponent<ScrollViewSnap>();
            Transform content = Host.Find("TV/Canvas/Carousel/Content").transform;
            // One carousel step is a track's width plus the spacing. The content's x for element n
            // is −n × step, so element 1 sits at −step.
            float step = HubRooms.TrackWidth + HubRooms.TrackSpacing;
            Assert.Equal(0f, content.localPosition.x);

            // A swipe to the right at the first track goes nowhere; one to the left moves on.
            HubSteps.Swipe(500, 1500);
            Host.Seconds(1);
            Assert.Equal(0, carousel.ActiveElement);
            // A swipe leftward from the first track moves to element 1. It centres the content at
            // −step and plays that element's track.
            HubSteps.Swipe(1500, 500);
            Host.Seconds(2);
            Assert.Equal(1, carousel.ActiveElement);
            Assert.Equal(-step, content.localPosition.x);
            Assert.True(Host.Find("Audio/BeautyAndTheBeastMusic").GetComponent<AudioSource>().isPlaying);

            // Tapping a track centres it and plays it, stopping the track that was playing.
            // Element 4 puts the content at −4 × step.
            Click("TV/Canvas/Carousel/Content/Track4");
            Host.Seconds(2);
            Assert.Equal(4, carousel.ActiveElement);
            Assert.Equal(-4f * step, content.localPosition.x);
            Assert.True(Host.Find("Audio/SummerDay").GetComponent<AudioSource>().isPlaying);
            Assert.False(Host.Find("Audio/BeautyAndTheBeastMusic").GetComponent<AudioSource>().isPlaying);
            // A further left swipe leaves element 4 active, as the right swipe did at element 0.
            HubSteps.Swipe(1500, 500);
            Host.Seconds(1);
            Assert.Equal(4, carousel.ActiveElement);

            // Hidden and shown again, it still answers swipes.
            carousel.gameObject.SetActive(false);
            carousel.gameObject.SetActive(true);
            // After being turned off and on, a right swipe still steps back to element 3.
            HubSteps.Swipe(500, 1500);
            Host.Seconds(1);
            Assert.Equal(3, carousel.ActiveElement);
        }

        [Fact]
        public void TheBuyButtonShowsOnlyWhileTheRealmIsUnbought()
        {
            HubSteps.Boot();
            HubSteps.Enter(GameContextId.JukeBox);
            // A fresh save has the Belle realm locked, so the TV shows its buy button.
            Assert.True(Host.Find("TV/Canvas/BuyButton").activeSelf);

            // Unlocking alone is not checked against the open room. The button is hidden only
            // after leaving and entering the TV again.
            CalletorSingleton<UserSaveDataManager>.Get.UnlockRealm(RealmID.Belle);
            Press("TV/Canvas/ConfirmButton");
            HubSteps.Enter(GameContextId.JukeBox);
            Assert.False(Host.Find("TV/Canvas/BuyButton").activeSelf);
        }
    }

    // The steps the hub's tests share.
    static class HubSteps
    {
        // Boots to the hub as a returning player (onboarding done in an earlier run), pressing Play.
        public static void Boot(bool play = true)
        {
            // GlobalManagers is played first so the save manager exists. Onboarding is marked done
            // in the save before the restart, so the boot that follows runs as a returning player
            // and reaches the hub menu after SecondsWithoutSteps.
            Host.Play(GlobalManagers.Name);
            CalletorSingleton<UserSaveDataManager>.Get.OnBoardingFinished();
            TestHost.Restart(ExampleHost.Program.BootScene);
            Host.Seconds(ExampleHost.Program.SecondsWithoutSteps);
            if (play)
            {
                TestHost.Click(Hub.Root + "/FrontEnd/Menu/PlayButton");
            }
        }

        // A tap: the left button held at the screen point for a few frames (the first press after a
        // wrap is let go by), then released.
        public static void Tap(float x, float y)
        {
            HostInput.SetMousePosition(new Vector2(x, y));
            HostInput.PressMouseButton(0);
            Host.Frames(3);
            HostInput.ReleaseMouseButton(0);
            Host.Frames(1);
        }

        // A quick horizontal swipe of the mouse.
        public static void Swipe(float fromX, float toX)
        {
            // Three frames at y 500: press at the start, a move to the midpoint, then the release
            // on the same frame as the end point.
            HostInput.SetMousePosition(new Vector2(fromX, 500f));
            HostInput.PressMouseButton(0);
            Host.Frames(1);
            HostInput.SetMousePosition(new Vector2((fromX + toX) / 2f, 500f));
            Host.Frames(1);
            HostInput.SetMousePosition(new Vector2(toX, 500f));
            HostInput.ReleaseMouseButton(0);
            Host.Frames(1);
        }

        public static void WalkTo(Vector3 position)
        {
            // The player is placed directly rather than walked. Two frames let trigger enter and
            // exit events run.
            Host.Find(HubWorld.Character).transform.position = position;
            Host.Frames(2);
        }

        public static void WalkInto(string door)
        {
            WalkTo(Host.Find(Hub.Root + "/" + door).transform.position);
        }

        // Walks into the door's trigger point and presses Play on its pop-up.
        public static void EnterThroughDoor(string door)
        {
            WalkInto(door);
            // Entering needs the pop-up open, so WalkInto must come first.
            TestHost.Press(HubWorld.PlayPopUp + "/PlayButton");
        }

        public static void Enter(GameContextId context)
        {
            // Switches straight to the context through the context manager, bypassing doors and
            // pop-ups.
            TestHost.Move(() => CalletorSingleton<GameContextManager>.Get.ChangeContext(context));
        }
    }
}
