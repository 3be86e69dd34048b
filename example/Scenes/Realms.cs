/*
 * The realm scenes (part 110, under each mode's root), as the realm scripts read them, and what the
 * realms add elsewhere: StoryBookProgressManager in 05_GlobalManagers (part 110), the hub's
 * TriggerChangeRealm to the Christmas event realm (08_Hub part 110, a target for the hub's events), the
 * PopupUnlockPage pop-up (go to the book, or continue) and the particles of Belle's activity points.
 * - Both realms: the ground (layer 9), the player (PlayerGlobals over its character with a
 *   NavMeshAgent, move and animation handlers and a "Player" collider), the main camera following it
 *   (CameraController), the realm UI (RealmUiHandler's back and story-book buttons, restyled from the
 *   realm's bundle by RealmSpecificUiButton, RealmSpecificUiImage and RealmSpecificUiText; the story
 *   pages of UnlockPageUI with their ticks) and RealmStoryBookController.
 * - BeautyAndTheBeast: the player "BelleRoot" with two costume rigs (CharacterRigHandler), the camera's
 *   CameraLerpManager with its thresholds and settings, the Beast wandering in his area and answering
 *   taps, the wardrobe that swaps costumes, the tea party that jumps when the player comes near, the
 *   activity points of the music game and of the jigsaw (remote config's free game by default), and
 *   the realm's text module (Belle: XML/Localization/LocalizedText_Belle_EN) with a label showing one
 *   of its texts.
 * - Frozen: the player's root carrying Anna, Elsa wandering in her area, the swap pop-up shown when
 *   the two meet (FrozenCharacterSwap, FrozenCharacterBehaviour), Anna's footsteps leaving
 *   SnowFootprints on the ground of the snow field (SnowArea), and the camera's CameraLerp. The
 *   characters and the snow field are on the Ignore Raycast layer, so the footprints' ray finds the
 *   ground; the characters' swap triggers are larger than the player's own collider, which thus
 *   enters the snow field last (SnowArea keeps the handlers of the last collider to enter).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandIn;

namespace ExampleHost.Scenes
{
    public static class Realms
    {
        public const string Belle = "BeautyAndTheBeast";
        public const string Frozen = "Frozen";
        public const string BellePlayer = Belle + "/Player/BelleRoot";
        public const string FrozenPlayer = Frozen + "/Player/PlayerRoot";
        public const int NumberOfPages = 100;
        const int TerrainLayer = 9;
        const int IgnoreRaycastLayer = 2;

        public static void Register()
        {
            SceneRegistry.AddPart(GlobalManagers.Name, 110, () =>
                Build.Go("StoryBookProgressManager", Host.Find(GlobalManagers.Root).transform, typeof(StoryBookProgressManager)));
            SceneRegistry.AddPart(Belle, 110, BuildBelle);
            SceneRegistry.AddPart(Frozen, 110, BuildFrozen);
            SceneRegistry.AddPart(Hub.Name, 110, () => Build.Set(Build.Go("ChristmasRealm", Host.Find(Hub.Root).transform, typeof(TriggerChangeRealm))
                .GetComponent<TriggerChangeRealm>(), "_RealmdId", RealmID.ChristmasEvent));

            Host.RegisterPrefab("PopUps/PopupUnlockPage", () =>
            {
                GameObject popUp = Build.PopUp<PageUnlockPopup>("PopupUnlockPage", "GoToBookButton", "OnClickGoToBook", "ContinueButton", "OnClickContinue");
                Build.Set(popUp.GetComponent<PageUnlockPopup>(), "_Text", Build.Ui("Text", popUp.transform, typeof(Text)).GetComponent<Text>());
                return popUp;
            });
            foreach (string particles in new[] { "Particles/LocationParticlesLocked", "Particles/LocationParticlesUnlocked" })
            {
                string name = particles;
                Host.RegisterPrefab(name, () => Build.Go(name.Split('/')[1], null, typeof(ParticleSystem)));
            }
        }

        static void BuildBelle()
        {
            Transform root = Host.Find(Belle).transform;
            Ground(root);
            GameObject belle = Player(root, "BelleRoot");
            List<GameObject> rigs = new List<GameObject>();
            foreach (string rig in new[] { "Dress", "Ballgown" })
            {
                GameObject go = Build.Go(rig, belle.transform, typeof(Animator));
                go.GetComponent<Animator>().runtimeAnimatorController = CharacterAnimator();
                go.SetActive(rigs.Count == 0);
                rigs.Add(go);
            }
            Build.Set(belle.AddComponent<CharacterRigHandler>(), "_Rigs", rigs);
            Build.Set(belle.GetComponent<CharacterAnimationHandler>(), "_DefaultAnimator", rigs[0].GetComponent<Animator>());

            CameraController camera = Camera(root, belle.transform);
            CameraLerpManager lerp = camera.gameObject.AddComponent<CameraLerpManager>();
            Build.Set(lerp, "_CameraController", camera);
            Build.Set(lerp, "_Player", belle);
            Build.Set(lerp, "_CameraLerpSettings", Resources.Load<CameraLerpSettings>("CameraLerpSettings"));
            string[] thresholds = { "_LowerThreshold", "_UpperThreshold", "_RightThreshold", "_LeftThreshold" };
            Vector3[] at = { new Vector3(0f, 0f, -20f), new Vector3(0f, 0f, 20f), new Vector3(40f, 0f, 0f), new Vector3(-40f, 0f, 0f) };
            for (int i = 0; i < thresholds.Length; i++)
            {
                Build.Set(lerp, thresholds[i], Place(Build.Go(thresholds[i].TrimStart('_'), root), at[i]).transform);
            }

            Npc(root, "Beast", new Vector3(6f, 0f, 6f), RealmsEventsManager.InteractionPoints.Beast, new Vector3(4f, 0f, 4f));

            GameObject wardrobe = Trigger(Build.Go("Wardrobe", root, typeof(BoxCollider), typeof(NpcRigSwapTrigger)), new Vector3(-10f, 0f, 5f), 2f);
            Build.Set(wardrobe.GetComponent<NpcRigSwapTrigger>(), "_AudioClip", Build.Clip("Wardrobe", 1f));
            Model(wardrobe.transform, "Model", "Interaction");

            GameObject party = Trigger(Build.Go("TeaParty", root, typeof(BoxCollider), typeof(NpcAnimationTriggerPoint)), new Vector3(0f, 0f, 15f), 4f);
            NpcAnimationTriggerPoint jump = party.GetComponent<NpcAnimationTriggerPoint>();
            Build.Set(jump, "_Animators", new List<Animator> { Model(party.transform, "MrsPotts", "JumpandIdle", "Hide"), Model(party.transform, "Chip", "JumpandIdle", "Hide") });
            GameObject sparkles = Build.Go("Sparkles", party.transform);
            sparkles.SetActive(false);
            Build.Set(jump, "_Particles", sparkles);
            Build.Set(jump, "_Delay", 0.5f);

            ActivityPoint(root, "MusicGamePoint", new Vector3(-15f, 0f, -8f), ActivityID.MusicGame);
            ActivityPoint(root, "JigsawPoint", new Vector3(15f, 0f, -8f), ActivityID.JigsawGame);

            RealmUi(root);
            Build.Set(Build.Go("Localization", root, typeof(LocalizationModule)).GetComponent<LocalizationModule>(), "mUniqueModuleName", "Belle");
            Localisation.Label(Host.Find(Belle + "/RealmUI").transform, "Welcome", "Belle_Welcome", 30);
        }

        static void BuildFrozen()
        {
            Transform root = Host.Find(Frozen).transform;
            Ground(root);
            GameObject player = Player(root, "PlayerRoot");
            player.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            player.layer = IgnoreRaycastLayer;
            Transform characters = Build.Go("Characters", root).transform;
            GameObject popUp = Build.Ui("SwitchCharacterPopup", Build.Ui("FrozenUI", root, typeof(Canvas)).transform, typeof(Image));
            FrozenCharacterBehaviour anna = FrozenCharacter(player.transform, "Anna", Vector3.zero, popUp, new Vector3(-6f, 0f, 6f));
            FrozenCharacterBehaviour elsa = FrozenCharacter(characters, "Elsa", new Vector3(8f, 0f, 0f), popUp, new Vector3(10f, 0f, 2f));
            anna.GetComponent<NavMeshAgent>().enabled = false;
            anna.GetComponent<NpcMoveHandler>().enabled = false;
            Build.Set(player.GetComponent<CharacterAnimationHandler>(), "_DefaultAnimator", anna.GetComponent<Animator>());

            GameObject footprint;
            using (Host.AssetScope())
            {
                footprint = Build.Go("SnowFootprint", null, typeof(MeshRenderer), typeof(SnowFootprint));
                footprint.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Footprint" };
                Build.Set(footprint.GetComponent<SnowFootprint>(), "_MeshRenderer", footprint.GetComponent<MeshRenderer>());
                Build.Set(footprint.GetComponent<SnowFootprint>(), "_FadeTime", 2f);
                Build.Set(footprint.GetComponent<SnowFootprint>(), "_AlphaCurve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f)));
            }
            FootstepHandler steps = anna.gameObject.AddComponent<FootstepHandler>();
            List<AudioClip> clips = new List<AudioClip>();
            for (int i = 1; i <= 4; i++)
            {
                clips.Add(Build.Clip("SnowStep" + i, 0.25f));
            }
            Build.Set(steps, "_FootstepData", new List<FootstepData> { new FootstepData { FootstepType = GameSFX.Footstep.Castle, _AudioClips = clips } });
            Build.Set(steps, "_LeftFoot", anna.transform);
            Build.Set(steps, "_RightFoot", anna.transform);
            Build.Set(steps, "_FootPrint", footprint);

            FrozenCharacterSwap swap = Build.Go("CharacterSwap", root, typeof(FrozenCharacterSwap)).GetComponent<FrozenCharacterSwap>();
            Build.Set(swap, "_PlayerRoot", player.transform);
            Build.Set(swap, "_CharactersRoot", characters);
            Build.Set(swap, "_Anna", anna);
            Build.Set(swap, "_Elsa", elsa);
            Build.Button(popUp.transform, "SwitchButton", swap, "OnSwitchCharacter");
            popUp.SetActive(false);

            GameObject snow = Trigger(Build.Go("SnowField", root, typeof(BoxCollider), typeof(SnowArea)), new Vector3(0f, 0f, -20f), 10f);
            snow.GetComponent<SnowArea>().MoveSpeed = 2;
            snow.layer = IgnoreRaycastLayer;
            Build.Set(snow.GetComponent<SnowArea>(), "_Collider", snow.GetComponent<BoxCollider>());

            Camera(root, player.transform).gameObject.AddComponent<CameraLerp>();
            Build.Set(Host.Find(Frozen + "/MainCamera").GetComponent<CameraLerp>(), "m_Player", player);
            RealmUi(root);
        }

        static void Ground(Transform root)
        {
            GameObject ground = Build.Go("Ground", root, typeof(BoxCollider));
            ground.layer = TerrainLayer;
            ground.GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 0f);
            ground.GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
        }

        // The hub's player, with the animation handler and a "Player" collider.
        static GameObject Player(Transform root, string name)
        {
            GameObject character = Hub.Player(root, name);
            character.AddComponent<CharacterAnimationHandler>();
            character.AddComponent<BoxCollider>();
            character.tag = "Player";
            return character;
        }

        static CameraController Camera(Transform root, Transform character)
        {
            GameObject go = Place(Build.Go("MainCamera", root, typeof(Camera), typeof(CameraController)), new Vector3(0f, 12f, -35f));
            go.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
            go.tag = "MainCamera";
            CameraController camera = go.GetComponent<CameraController>();
            Build.Set(camera, "_CharacterTransform", character);
            camera._CameraOffset = new Vector3(0f, 12f, -35f);
            camera.MinZPosition = -70f;
            camera.MaxZPosition = -15f;
            Build.Set(camera, "_MinXPosition", -30f);
            Build.Set(camera, "_MaxXPosition", 30f);
            return camera;
        }

        // The realm's UI: back and story-book buttons, the restyled frame and title, the story pages.
        static void RealmUi(Transform root)
        {
            Transform canvas = Build.Ui("RealmUI", root, typeof(Canvas), typeof(RealmUiHandler)).transform;
            RealmUiHandler handler = canvas.GetComponent<RealmUiHandler>();
            Button back = Build.Button(canvas, "BackButton", handler, "OnClickReturnToFrontEnd");
            back.GetComponent<Image>().sprite = Resources.Load<Sprite>("RealmUI/ButtonBack");
            back.spriteState = new SpriteState { pressedSprite = Resources.Load<Sprite>("RealmUI/ButtonBackPressed") };
            back.gameObject.AddComponent<RealmSpecificUiButton>();
            Build.Set(handler, "_BackButton", back);
            Build.Set(handler, "_StoryBookButton", Build.Button(canvas, "StoryBookButton", handler, "OnClickStoryBook"));
            Build.Ui("Frame", canvas, typeof(Image), typeof(RealmSpecificUiImage)).GetComponent<Image>().sprite = Resources.Load<Sprite>("RealmUI/Frame");
            Build.Ui("Title", canvas, typeof(Text), typeof(RealmSpecificUiText));

            GameObject pages = Build.Ui("StoryPages", canvas, typeof(UnlockPageUI));
            List<Image> images = new List<Image>();
            List<GameObject> ticks = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                Image page = Build.Ui("Page" + i, pages.transform, typeof(Image)).GetComponent<Image>();
                page.color = new Color(1f, 1f, 1f, 0.5f);
                page.gameObject.SetActive(false);
                images.Add(page);
                ticks.Add(Build.Ui("Tick", page.transform, typeof(Image)));
                ticks[i].SetActive(false);
            }
            Build.Set(pages.GetComponent<UnlockPageUI>(), "_Pages", images);
            Build.Set(pages.GetComponent<UnlockPageUI>(), "_Ticks", ticks);
            Build.Set(pages.GetComponent<UnlockPageUI>(), "_NumberOfPages", NumberOfPages);
            Build.Go("StoryBookController", root, typeof(RealmStoryBookController));
        }

        // An activity's trigger point (its play pop-up is PopupPlayBelle) with the preview the unlock pop-up shows.
        static void ActivityPoint(Transform root, string name, Vector3 position, ActivityID activity)
        {
            ActivityTriggerPoint point = Trigger(Build.Go(name, root, typeof(BoxCollider), typeof(ActivityTriggerPoint)), position, 3f).GetComponent<ActivityTriggerPoint>();
            Build.Set(point, "_ActivityType", activity);
            Build.Set(point, "_PreviewImagePath", "ActivityPreviews/" + activity);
        }

        // An NPC wandering in its area (a trigger box of the given size about its position), answering taps.
        static void Npc(Transform root, string name, Vector3 position, RealmsEventsManager.InteractionPoints point, Vector3 area)
        {
            GameObject npc = Trigger(Build.Go(name, root, typeof(NavMeshAgent), typeof(BoxCollider), typeof(NpcMoveHandler), typeof(NpcInteractionPoint)), position, 2f);
            npc.GetComponent<NavMeshAgent>().speed = 2f;
            Model(npc.transform, "Model", "Walk", "Interaction", "Interaction1");
            BoxCollider box = Trigger(Build.Go(name + "Area", root, typeof(BoxCollider)), position, 1f).GetComponent<BoxCollider>();
            box.size = area;
            NpcMoveHandler move = npc.GetComponent<NpcMoveHandler>();
            Build.Set(move, "_MoveArea", box);
            Build.Set(move, "_MinWaitTime", 3f);
            Build.Set(move, "_MaxWaitTime", 6f);
            Build.Set(move, "_IdleMaxSpeed", 0.1f);
            Build.Set(npc.GetComponent<NpcInteractionPoint>(), "_InteractionPoint", point);
        }

        // Anna or Elsa: a character that the player or its own NpcMoveHandler moves.
        static FrozenCharacterBehaviour FrozenCharacter(Transform parent, string name, Vector3 position, GameObject popUp, Vector3 area)
        {
            GameObject go = Place(Build.Go(name, parent, typeof(NavMeshAgent), typeof(Animator), typeof(FrozenCharacterBehaviour), typeof(SphereCollider), typeof(NpcMoveHandler)), position);
            go.GetComponent<Animator>().runtimeAnimatorController = CharacterAnimator();
            go.layer = IgnoreRaycastLayer;
            go.GetComponent<SphereCollider>().isTrigger = true;
            go.GetComponent<SphereCollider>().radius = 1.5f;
            go.GetComponent<SphereCollider>().center = new Vector3(0f, 1.6f, 0f);
            BoxCollider box = Trigger(Build.Go(name + "Area", parent.root, typeof(BoxCollider)), area, 4f).GetComponent<BoxCollider>();
            Build.Set(go.GetComponent<NpcMoveHandler>(), "_MoveArea", box);
            Build.Set(go.GetComponent<NpcMoveHandler>(), "_MinWaitTime", 3f);
            Build.Set(go.GetComponent<NpcMoveHandler>(), "_MaxWaitTime", 6f);
            FrozenCharacterBehaviour character = go.GetComponent<FrozenCharacterBehaviour>();
            Build.Set(character, "_MoveHandler", go.GetComponent<NpcMoveHandler>());
            Build.Set(character, "_SwitchCharacterPopup", popUp);
            return character;
        }

        // A playable character's animator: idle, walk and snow walk (with its footstep events), interactions.
        static AnimatorControllerData CharacterAnimator()
        {
            AnimatorControllerData controller = new AnimatorControllerData("Character");
            controller.AddState("Idle", 1f, true);
            controller.AddState("Walk", 1f, true);
            AnimatorStateData snow = controller.AddState("SnowWalk", 1f, true);
            snow.AddEvent(0.25f, "LeftFootstepSnow");
            snow.AddEvent(0.75f, "RightFootstepSnow");
            controller.AddBoolTransition("Idle", "Walk", "Walk", true);
            controller.AddBoolTransition("Walk", "Idle", "Walk", false);
            controller.AddBoolTransition("Idle", "SnowWalk", "SnowWalk", true);
            controller.AddBoolTransition("Walk", "SnowWalk", "SnowWalk", true);
            controller.AddBoolTransition("SnowWalk", "Idle", "SnowWalk", false);
            foreach (string parameter in new[] { "Idle", "Interaction1", "Interaction2", "Interaction3" })
            {
                controller.AddParameter(parameter, AnimatorControllerParameterType.Bool);
            }
            return controller;
        }

        // A child with an Animator declaring the parameters (JumpandIdle and Hide as triggers, others as bools).
        static Animator Model(Transform parent, string name, params string[] parameters)
        {
            AnimatorControllerData controller = new AnimatorControllerData(name);
            foreach (string parameter in parameters)
            {
                controller.AddParameter(parameter, parameter == "JumpandIdle" || parameter == "Hide" ? AnimatorControllerParameterType.Trigger : AnimatorControllerParameterType.Bool);
            }
            Animator animator = Build.Go(name, parent, typeof(Animator)).GetComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            return animator;
        }

        static GameObject Place(GameObject go, Vector3 position)
        {
            go.transform.position = position;
            return go;
        }

        // A trigger box of the given size at the position, standing on the ground (not touching it).
        static GameObject Trigger(GameObject go, Vector3 position, float size)
        {
            BoxCollider box = go.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1.1f, 0f);
            box.size = new Vector3(size, 2f, size);
            return Place(go, position);
        }
    }
}
