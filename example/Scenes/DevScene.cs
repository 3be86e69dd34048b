/*
 * DevScene's contents (part 130, under the root of part 0): the handler; the dev UI with a button for
 * each activity (DevSceneButton), the activity and realm dropdowns with their submit button
 * (DevSceneActivities), the unlock-Belle button, the star map's ChangeSceneButton and a label hidden
 * on release builds (HideOnReleaseBuild); and the button that hides the dev UI (HideDevUIButton).
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ExampleHost.Scenes
{
    public static class DevScene
    {
        public const string Name = "DevScene";

        public static void Register()
        {
            SceneRegistry.AddPart(Name, 130, () =>
            {
                Transform root = UnityStandIn.Host.Find(Name).transform;
                DevSceneHandler handler = Build.Go("DevSceneHandler", root, typeof(DevSceneHandler)).GetComponent<DevSceneHandler>();
                Transform ui = Build.Ui("DevUI", root, typeof(Canvas)).transform;
                foreach (ActivityID id in Enum.GetValues(typeof(ActivityID)))
                {
                    GameObject button = Build.Button(ui, id.ToString()).gameObject;
                    Build.Set(button.AddComponent<DevSceneButton>(), "ActivityID", id);
                }

                GameObject picker = Build.Ui("Picker", ui, typeof(DevSceneActivities));
                DevSceneActivities activities = picker.GetComponent<DevSceneActivities>();
                Build.Set(activities, "_ActivityDropdown", Build.Ui("ActivityDropdown", picker.transform, typeof(Dropdown)).GetComponent<Dropdown>());
                Build.Set(activities, "_RealmDropdown", Build.Ui("RealmDropdown", picker.transform, typeof(Dropdown)).GetComponent<Dropdown>());
                Build.Button(picker.transform, "SubmitButton", activities, "OnClickSubmit");

                Build.Button(ui, "UnlockBelleButton", handler, "OnClickUnlockBelle");
                Build.Set(Build.Button(ui, "StarMapButton").gameObject.AddComponent<ChangeSceneButton>(), "GameContextId", GameContextId.StarMap);
                Build.Ui("BuildLabel", ui, typeof(Text), typeof(HideOnReleaseBuild));

                GameObject hide = Build.Button(root, "HideDevUIButton").gameObject;
                Build.Set(hide.AddComponent<HideDevUIButton>(), "_DevUI", ui.gameObject);
            });
        }
    }
}
