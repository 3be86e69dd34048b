/*
 * J20 daily rewards and J21 hub onboarding, from the boot as a player meets them. The promotion's
 * dates come from remote config, which Firebase keeps for the next start, so a first start fetches
 * them. Rewards: the gift shakes while a reward is due, walking into it offers the claim, claiming
 * shows the reward's camera, unlocks it and saves it; each claim gives the next day's reward; the
 * event's jigsaw and painting galleries show the claimed pictures and the others' dates; an object reward is
 * filmed from its own point; no bonus without internet or once all are claimed, and
 * no floor outside the promotion; a first start without the rewards' file makes an empty one; the
 * start-of-promotion pop-up opens the doors. Onboarding: a first
 * run's play zooms, shows the trail and "Tap to move", a tap (not one before the text) ends it and
 * saves it, and a later start skips it.
 */
using System;
using System.IO;
using System.Linq;
using Cinemachine;
using ExampleHost.Scenes;
using UnityEngine;
using UnityEngine.AI;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Shared base for the hub tests: writes the remote config, starts the game to the hub, and
    /// reads the live Cinemachine camera and objects' activity.
    /// </summary>
    public abstract class HubTestHost : TestHost
    {
        protected const string PopUps = StartManagers.PopUps + "/";
        protected const string Character = Hub.Root + "/Player/Character";

        // The remote config with the promotion's start and end so many days from now, fetched by a first
        // start (after which the player has done the onboarding, unless told).
        protected static void Promotion(int startDaysBack, int endDaysAhead = 10, bool onBoardingDone = true)
        {
            // Example for Promotion(2): the start is now - 2 × 86400 - 60 seconds, two days and a
            // minute ago, and the end is now + 10 × 86400.
            long now = DateTime.UtcNow.ToUnixTime();
            string file = Path.Combine(Application.persistentDataPath, "server-config.json");
            File.WriteAllText(file, "{\"Christmas_promo_startDate\": " + (now - startDaysBack * 86400L - 60) + ", \"Christmas_promo_endDate\": " + (now + endDaysAhead * 86400L) + "}");
            // The environment variable points the remote config at the written file; Dispose
            // clears it so later tests in the run do not pick it up.
            Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG_FILE", file);
            // The restart is what fetches the config, so it has to follow the write.
            Restart(GlobalManagers.Name, 2);
            // Unless onBoardingDone is false, the onboarding is marked finished here, so the
            // following PlayFromBoot reaches the hub without it.
            if (onBoardingDone)
            {
                CalletorSingleton<UserSaveDataManager>.Get.OnBoardingFinished();
            }
        }

        // A start of the game to the hub (on the same save), then the menu's play button.
        protected static void PlayFromBoot()
        {
            // Restarts from the boot scene on the same save and waits the program's
            // seconds-without-steps before pressing play.
            Restart(ExampleHost.Program.BootScene);
            Host.Seconds(ExampleHost.Program.SecondsWithoutSteps);
            Click(Hub.Root + "/FrontEnd/Menu/PlayButton");
        }

        protected static string LiveCamera
        {
            // Reports the brain's active virtual camera by name, so it shows whichever camera has
            // taken over.
            get { return Host.Find(Hub.Root + "/MainCamera").GetComponent<CinemachineBrain>().ActiveVirtualCamera.Name; }
        }

        protected static bool Active(string path)
        {
            // Reads activeSelf rather than activeInHierarchy, so an object under an inactive
            // parent still reads as active.
            return Host.Find(path).activeSelf;
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG_FILE", null);
            base.Dispose();
        }
    }

    public class DailyRewardTests : HubTestHost
    {
        static DailyRewardManager Rewards
        {
            get { return CalletorSingleton<DailyRewardManager>.Get; }
        }

        static bool GiftShakes
        {
            // Reads the gift animator's IsShaking flag.
            get { return Host.Find(DailyRewards.Gift).GetComponent<Animator>().GetBool("IsShaking"); }
        }

        // Walks into the gift and claims through both pop-ups; answers the reward's image.
        static string Claim()
        {
            // (-60, 0, -10) is where these tests reach the gift's trigger; two frames let the
            // claim pop-up open.
            Host.Find(Character).transform.position = new Vector3(-60f, 0f, -10f);
            Host.Frames(2);
            Assert.True(Active(PopUps + "PopupClaimDailyReward(Clone)"));
            Click(PopUps + "PopupClaimDailyReward(Clone)/ClaimButton");
            // The sprite's name is read before the second claim closes the pop-up.
            string image = Host.Find(PopUps + "PopupDailyReward(Clone)/RewardImage").GetComponent<UnityEngine.UI.Image>().sprite.name;
            Click(PopUps + "PopupDailyReward(Clone)/ClaimButton");
            Host.Frame();
            return image;
        }

        static void WalkAway()
        {
            // The origin is outside the gift's trigger, so the next Claim enters it afresh.
            Host.Find(Character).transform.position = Vector3.zero;
            Host.Frames(2);
        }

        [Fact]
        public void ClaimingTheShakingGiftGivesDayOnesRewardOnItsCameraUnlocksAndSavesIt()
        {
            // Two days into the promotion, the event floor is on and the gift shakes.
            Promotion(2);
            PlayFromBoot();
            Assert.True(Active(DailyRewards.EventArea + "/ChristmasFloor"));
            Assert.True(GiftShakes);

            Assert.Equal("Sleigh", Claim());
            // Claiming switches to the reward's camera; the jigsaw box appears about 2.4 s in and
            // the player camera is back by 4 s.
            Assert.Equal("JigsawEventCamera", LiveCamera);
            Assert.False(Active(DailyRewards.EventArea + "/JigsawBox1"));
            Host.Seconds(2.4f);
            Assert.True(Active(DailyRewards.EventArea + "/JigsawBox1"));
            Host.Seconds(1.6f);
            Assert.Equal("PlayerCamera", LiveCamera);
            // The claim is saved to DailyBonus.xml with both the reward's id and its
            // ChristmasEvent path.
            string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "UserDataVersion0057", "DailyBonus.xml"));
            Assert.Contains("<string>Sleigh</string>", saved);
            Assert.Contains("<Path>ChristmasEvent/Sleigh</Path>", saved);
        }

        [Fact]
        public void EachClaimGivesTheNextDaysRewardUntilTodaysIsClaimedAndAStartShowsThemAgain()
        {
            Promotion(2);
            PlayFromBoot();
            Assert.Equal("Sleigh", Claim());
            Host.Seconds(4);
            // After the first claim's camera sequence the gift still shakes, as a second reward is
            // due; walking away and back claims Tree.
            Assert.True(GiftShakes);
            WalkAway();
            Assert.Equal("Tree", Claim());
            Host.Seconds(4);
            Assert.True(Active(DailyRewards.EventArea + "/WallPainting1"));
            Assert.False(GiftShakes);
            // Claims are kept in order; the jigsaw still to come reads "4/th/Thursday" (day,
            // suffix, weekday), and no painting is still to come.
            Assert.Equal(new[] { "Sleigh", "Tree" }, Rewards.DailyRewardTracker.RewardsIds);
            Assert.Equal(new[] { "4/th/Thursday" }, Rewards.CheckForComingSoonPictures(RewardType.Jigsaw));
            Assert.Empty(Rewards.CheckForComingSoonPictures(RewardType.Picture));

            WalkAway();
            // With today's reward claimed, walking into the gift opens no claim pop-up.
            Host.Find(Character).transform.position = new Vector3(-60f, 0f, -10f);
            Host.Frames(2);
            Assert.Null(Host.Find(PopUps + "PopupClaimDailyReward(Clone)"));

            // A new start shows both claimed rewards again and neither second one, and the tracker
            // holds one jigsaw for the event realm.
            PlayFromBoot();
            Assert.True(Active(DailyRewards.EventArea + "/JigsawBox1") && Active(DailyRewards.EventArea + "/WallPainting1"));
            Assert.False(Active(DailyRewards.EventArea + "/JigsawBox2") || Active(DailyRewards.EventArea + "/WallPainting2"));
            Assert.Single(Rewards.DailyRewardTracker.JigsawGameData[RealmID.ChristmasEvent]);
        }

        // Walks into the event's activity point at x and plays it.
        static void PlayEventActivity(float x)
        {
            // Walks into the activity point at x, presses play and waits five seconds for the
            // event realm to become current.
            Host.Find(Character).transform.position = new Vector3(x, 0f, -10f);
            Host.Frames(2);
            Click(HubWorld.PlayPopUp + "/PlayButton");
            Host.Seconds(5);
            Assert.Equal(RealmID.ChristmasEvent, CalletorSingleton<RealmManager>.Get.CurrentRealm);
        }

        static string[] ComingSoon(Transform entry)
        {
            // Returns only the active texts among the three children, in day, suffix, weekday
            // order; if all are inactive the array is empty.
            return new[] { "ComingSoonDay", "ComingSoonSufix", "ComingSoonWeeklyDay" }.Select(text => entry.FindChild(text))
                .Where(text => text.gameObject.activeSelf).Select(text => text.GetComponent<UnityEngine.UI.Text>().text).ToArray();
        }

        [Fact]
        public void TheEventsGalleriesShowTheClaimedPicturesAndTheOthersComingSoonDates()
        {
            Promotion(2);
            PlayFromBoot();
            Claim();
            Host.Seconds(4);
            // -66 is the jigsaw point: its gallery lists the claimed Sleigh with no date and a
            // second entry due on Thursday the 4th.
            PlayEventActivity(-66f);
            Transform buttons = Host.Find("Jigsaw/JigsawGallery(Clone)/Viewport").transform;
            Assert.Equal(2, buttons.childCount);
            Assert.Equal("Sleigh", buttons.GetChild(0).FindChild("Picture").GetComponent<UnityEngine.UI.RawImage>().texture.name);
            Assert.Empty(ComingSoon(buttons.GetChild(0)));
            Assert.Equal(new[] { "4", "th", "Thursday" }, ComingSoon(buttons.GetChild(1)));

            // Back to the hub, then -72 for the painting gallery, where the first level is still
            // to come on Tuesday the 2nd and the second shows no date.
            Host.OnMainThread(CalletorSingleton<GameContextManager>.Get.GoToPreviousContext);
            Host.Seconds(5);
            PlayEventActivity(-72f);
            Assert.Equal(new[] { "2", "nd", "Tuesday" }, ComingSoon(Host.Find("Gallery/Level0").transform));
            Assert.Empty(ComingSoon(Host.Find("Gallery/Level1").transform));
        }

        [Fact]
        public void AnObjectRewardIsFilmedFromItsOwnPointAndTheCameraComesBackToThePlayer()
        {
            // Three days in, two rewards are collected in code, so the walk-in claim is the third,
            // Snowman.
            Promotion(3);
            PlayFromBoot();
            Host.OnMainThread(() =>
            {
                Rewards.CollectReward();
                Rewards.CollectReward();
            });

            Assert.Equal("Snowman", Claim());
            // The object camera puts the main camera at (-50, 3, -25); four seconds later the
            // snowman shows, the player camera is live again and the object camera's priority is
            // back to 0.
            Assert.Equal("ObjectEventCamera", LiveCamera);
            Assert.Equal(new Vector3(-50f, 3f, -25f), Host.Find(Hub.Root + "/MainCamera").transform.position);
            Host.Seconds(4);
            Assert.True(Active(DailyRewards.EventArea + "/Snowman"));
            Assert.Equal("PlayerCamera", LiveCamera);
            Assert.Equal(0, Host.Find(Hub.Root + "/Cameras/ObjectEventCamera").GetComponent<CinemachineVirtualCamera>().Priority);
            Assert.Equal(new[] { "Snowman" }, Rewards.DailyRewardTracker.ObjectsData);
            Assert.False(GiftShakes);
        }

        [Fact]
        public void NoBonusWithoutInternetOrOnceAllAreClaimedAndNoFloorOutsideThePromotion()
        {
            Promotion(10);
            // The reachability is restored in finally so a failing assert does not leave later
            // tests offline.
            NetworkReachability internet = Settings.InternetReachability;
            Settings.InternetReachability = NetworkReachability.NotReachable;
            try
            {
                PlayFromBoot();
                // Offline, the gift does not shake and no claim pop-up opens, even at the gift.
                Assert.False(GiftShakes);
                Host.Find(Character).transform.position = new Vector3(-60f, 0f, -10f);
                Host.Frames(2);
                Assert.Null(Host.Find(PopUps + "PopupClaimDailyReward(Clone)"));
            }
            finally
            {
                Settings.InternetReachability = internet;
            }

            // Online again the gift shakes; four collects in code leave no bonus to show.
            PlayFromBoot();
            Assert.True(GiftShakes);
            Host.OnMainThread(() =>
            {
                for (int i = 0; i < 4; i++)
                {
                    Rewards.CollectReward();
                }
            });
            Assert.False(Rewards.ShouldShowBonus());

            // An end one day in the past puts the game outside the promotion, so the floor is off.
            Promotion(5, -1);
            PlayFromBoot();
            Assert.False(Active(DailyRewards.EventArea + "/ChristmasFloor"));
        }

        [Fact]
        public void AFirstStartWithoutTheRewardsFileMakesAnEmptyOneAndOffersNoBonus()
        {
            string dataPath = Settings.DataPath;
            // The rewards file is deleted under the data path as it stands after the copy; the
            // original path is put back in finally.
            LocalisationTests.CopyDataFolder();
            try
            {
                string rewards = Path.Combine(Settings.DataPath, "Resources", DailyRewardDataHandler.SavePath);
                File.Delete(rewards);
                Promotion(2);
                // Starting without the file logs no exception, offers no bonus and writes a new
                // file at the same path.
                Assert.False(Logged("[Exception]"));
                Assert.False(Rewards.ShouldShowBonus());
                Assert.True(File.Exists(rewards));
            }
            finally
            {
                Settings.DataPath = dataPath;
            }
        }

        [Fact]
        public void TheStartOfThePromotionOpensTheDoorsThenStartsTheOnboardingAndIsSaved()
        {
            // One day in, with the onboarding not done, the doors still stand.
            Promotion(1, 10, false);
            PlayFromBoot();
            Assert.True(Active(Hub.Root + "/Doors"));
            Host.Seconds(5);
            // The start-of-promotion pop-up is shown directly; its OK button closes it and hands
            // over to the doors camera.
            Host.OnMainThread(() => CalletorSingleton<CalletorPopUpHandler>.Get.GetTitleSpecificPopUps<CyteraSpecificPopups>().StartChristmasPopUp.Show());
            Click(PopUps + "PopupStartChristmas(Clone)/OkButton");
            Assert.False(Active(PopUps + "PopupStartChristmas(Clone)"));
            Assert.Equal("DoorsCamera", LiveCamera);
            // Over 5.6 s the doors and their wall are taken away and the presents camera takes
            // over; 3 s on, the player camera returns with the presents camera's priority at 0,
            // and 3 s later the onboarding camera starts.
            Host.Seconds(5.6f);
            Assert.False(Active(Hub.Root + "/Doors") || Active(Hub.Root + "/DoorsWall"));
            Assert.Equal("PresentsEventCamera", LiveCamera);
            Host.Seconds(3);
            Assert.Equal("PlayerCamera", LiveCamera);
            Assert.Equal(0, Host.Find(Hub.Root + "/Cameras/PresentsEventCamera").GetComponent<CinemachineVirtualCamera>().Priority);
            Host.Seconds(3);
            Assert.Equal("OnBoardingCamera", LiveCamera);

            // The promotion's start is saved, so a later start leaves the doors off.
            PlayFromBoot();
            Assert.True(CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.IsPromoStarted);
            Assert.False(Active(Hub.Root + "/Doors"));
        }
    }

    public class HubOnBoardingTests : HubTestHost
    {
        const string Text = PopUps + "PopupOnBoardingText(Clone)";

        static void Tap()
        {
            HostInput.PressMouseButton(0);
            Host.Frames(2);
            HostInput.ReleaseMouseButton(0);
        }

        [Fact]
        public void AFirstRunsPlayZoomsShowsTheTrailAndTheTextAndATapAfterTheTextEndsIt()
        {
            // No Promotion call here, so the onboarding is not marked finished before play.
            PlayFromBoot();
            NavMeshAgent movement = Host.Find(Character).GetComponent<NavMeshAgent>();
            Assert.Equal("OnBoardingCamera", LiveCamera);
            // Movement, the trail and the back button all start off while the onboarding camera is
            // live.
            Assert.False(movement.enabled || Active(Character + "/ParticlesTrail") || Active(Hub.Root + "/FrontEnd/BackButton"));
            // A tap before the text moves the sequence on without ending it: the trail shows at
            // 1.5 s and the player camera at 3 s, with no text yet.
            Tap();
            Host.Seconds(1.5f);
            Assert.True(Active(Character + "/ParticlesTrail"));
            Host.Seconds(1.5f);
            Assert.Equal("PlayerCamera", LiveCamera);
            Assert.Null(Host.Find(Text));
            // Two seconds later the text reads "Tap to move" and movement is on, but the finish is
            // not yet saved.
            Host.Seconds(2);
            Assert.Equal("Tap to move", Host.Find(Text + "/Text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(movement.enabled);
            Assert.False(CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.IsUserFinishHubOnBoarding);

            // A tap now closes the text, shows the back button and writes the finish to
            // UserSaveData.xml.
            Tap();
            Host.Frame();
            Assert.Null(Host.Find(Text));
            Assert.True(Active(Hub.Root + "/FrontEnd/BackButton"));
            Assert.Contains("<IsUserFinishHubOnBoarding>true</IsUserFinishHubOnBoarding>",
                File.ReadAllText(Path.Combine(Application.persistentDataPath, "UserDataVersion0057", "UserSaveData", "UserSaveData.xml")));

            // A later start skips the onboarding: after six seconds the player camera is live,
            // with no text, and movement and the back button are on.
            PlayFromBoot();
            Host.Seconds(6);
            Assert.Equal("PlayerCamera", LiveCamera);
            Assert.Null(Host.Find(Text));
            Assert.True(Host.Find(Character).GetComponent<NavMeshAgent>().enabled);
            Assert.True(Active(Hub.Root + "/FrontEnd/BackButton"));
        }
    }
}
