/*
 * The daily rewards of the promotion and the hub's onboarding. 05_GlobalManagers part 90: the
 * DailyRewardManager and HubOnBoarding, the onboarding child of the OnBoardingManager. 08_Hub part 90:
 * the event area (the promotion's floor, the wall paintings, jigsaw boxes and objects given as
 * rewards, the gift whose trigger the player's collider walks into, the trigger points of the
 * event realm's jigsaw and painting) and the doors to it, which the hub's camera manager (part 100)
 * is given. The event's jigsaw pictures, and the pop-ups of both jobs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace ExampleHost.Scenes
{
    public static class DailyRewards
    {
        public const string EventArea = Hub.Root + "/EventArea";
        public const string Gift = EventArea + "/Gift";

        public static void Register()
        {
            SceneRegistry.AddPart(GlobalManagers.Name, 90, () =>
            {
                Transform root = Host.Find(GlobalManagers.Root).transform;
                Build.Go("DailyRewardManager", root, typeof(DailyRewardManager));
                Build.Go("HubOnBoarding", Host.Find(GlobalManagers.Root + "/OnBoardingManager").transform, typeof(HubOnBoarding));
            });

            SceneRegistry.AddPart(Hub.Name, 90, () =>
            {
                Transform root = Host.Find(Hub.Root).transform;

                Transform area = Build.Go("EventArea", root, typeof(HubEventAreaManager)).transform;
                area.position = new Vector3(-60f, 0f, -20f);
                HubEventAreaManager manager = area.GetComponent<HubEventAreaManager>();
                Build.Set(manager, "_ChristmasFloorCollider", Hidden("ChristmasFloor", area));
                Build.Set(manager, "_WallPaintings", new List<GameObject> { Hidden("WallPainting1", area), Hidden("WallPainting2", area) });
                Build.Set(manager, "_JigsawBoxes", new List<GameObject> { Hidden("JigsawBox1", area), Hidden("JigsawBox2", area) });
                GameObject snowman = Hidden("Snowman", area);
                EventObjectHandler handler = snowman.AddComponent<EventObjectHandler>();
                handler.ObjectId = "Snowman";
                handler.CameraTransform = Build.Go("CameraPoint", snowman.transform).transform;
                handler.CameraTransform.position = new Vector3(-50f, 3f, -25f);
                Build.Set(manager, "_Objects", new List<GameObject> { snowman });
                GameObject gift = Build.Go("Gift", area, typeof(Animator), typeof(BoxCollider), typeof(ClaimManagerTest));
                gift.transform.position = new Vector3(-60f, 0f, -10f);
                gift.GetComponent<BoxCollider>().isTrigger = true;
                gift.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
                gift.GetComponent<BoxCollider>().center = new Vector3(0f, 1.1f, 0f);
                Build.Set(manager, "_GiftAnimator", gift.GetComponent<Animator>());
                ActivityPoint(area, "JigsawPoint", -66f, ActivityID.JigsawGame);
                ActivityPoint(area, "PaintingPoint", -72f, ActivityID.PaintingGame);
                Build.Go("Doors", root);
                Build.Go("DoorsWall", root);
            });

            foreach (string picture in new[] { "Sleigh", "Reindeer", "ComingSoon" })
            {
                string name = picture;
                Host.RegisterAsset("JigsawGameImages/ChristmasEvent/" + name, () => new Texture2D(8, 6) { name = name });
            }

            Host.RegisterPrefab("PopUps/PopupClaimDailyReward", () => Build.PopUp<ClaimRewardPopUp>("PopupClaimDailyReward", "ClaimButton", "OnPressClaim"));
            Host.RegisterPrefab("PopUps/PopupDailyReward", () =>
            {
                GameObject popUp = Build.PopUp<DailyRewardPopUp>("PopupDailyReward", "ClaimButton", "OnPressClaim");
                Build.Set(popUp.GetComponent<DailyRewardPopUp>(), "_RewardImage", Build.Ui("RewardImage", popUp.transform, typeof(Image)).GetComponent<Image>());
                return popUp;
            });
            Host.RegisterPrefab("PopUps/PopupStartChristmas", () => Build.PopUp<StartChristmasPopUp>("PopupStartChristmas", "OkButton", "OnPressOK"));
            Host.RegisterPrefab("PopUps/PopupOnBoardingText", () =>
            {
                GameObject popUp = Build.Ui("PopupOnBoardingText", null, typeof(OnBoardingTextPopUp));
                Build.Set(popUp.GetComponent<OnBoardingTextPopUp>(), "_Text", Build.Ui("Text", popUp.transform, typeof(Text)).GetComponent<Text>());
                return popUp;
            });
        }

        // What CinemachineHubManager (08_Hub part 100, HubWorld) holds of these jobs: the event area
        // and the doors between the hub and it.
        public static void SetUpCameraManager(CinemachineHubManager manager)
        {
            Build.Set(manager, "_EventManager", Host.Find(EventArea).GetComponent<HubEventAreaManager>());
            Build.Set(manager, "_Doors", Host.Find(Hub.Root + "/Doors"));
            Build.Set(manager, "_DoorsWall", Host.Find(Hub.Root + "/DoorsWall"));
        }

        // A trigger point of the event realm's activity: its play pop-up makes the event the current realm.
        static void ActivityPoint(Transform area, string name, float x, ActivityID activity)
        {
            GameObject point = Build.Go(name, area, typeof(BoxCollider), typeof(TriggerChangeRealm), typeof(ActivityTriggerPoint));
            point.transform.position = new Vector3(x, 0f, -10f);
            point.GetComponent<BoxCollider>().isTrigger = true;
            point.GetComponent<BoxCollider>().center = new Vector3(0f, 1.1f, 0f);
            Build.Set(point.GetComponent<TriggerChangeRealm>(), "_RealmdId", RealmID.ChristmasEvent);
            Build.Set(point.GetComponent<ActivityTriggerPoint>(), "_ActivityType", activity);
            Build.Set(point.GetComponent<ActivityTriggerPoint>(), "_PreviewImagePath", "ActivityPreviews/" + activity);
            Build.Set(point.GetComponent<ActivityTriggerPoint>(), "_ChangeRealm", point.GetComponent<TriggerChangeRealm>());
        }

        static GameObject Hidden(string name, Transform parent)
        {
            GameObject go = Build.Go(name, parent);
            go.SetActive(false);
            return go;
        }
    }
}
