/*
 * 08_Hub's world (part 100, after the player and menu of part 0): the main camera with the
 * Cinemachine brain, CinemachineHubManager over the hub's virtual cameras (the player's follows the
 * player; the Christmas room's is at x -76..-46), the ground on the terrain layer (9) that taps are
 * cast onto, the world-wrap box (x -90..90, below the ground so it touches no trigger), the
 * player's rigs, animation handler, collider and particle trail, the props that answer taps, and
 * the trigger points at the doors of the rooms, the story book and an activity (their play pop-up
 * is built in MinigameEntry.cs). Also what 05_GlobalManagers' scene sets for the hub (part 100):
 * the game starts in the hub realm, and a return from an activity puts the player a step in front
 * of its trigger point.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityStandIn;

namespace ExampleHost.Scenes
{
    public static class HubWorld
    {
        public const string Character = Hub.Root + "/Player/Character";
        public const int TerrainLayer = 9;
        public const float WrapHalfWidth = 90f;
        public const string PlayPopUp = StartManagers.PopUps + "/PopupPlayHub(Clone)";

        // The trigger points: name, x, and the context a HubTriggerPoint opens (null for the others).
        public static readonly (string name, float x, GameContextId? context)[] Doors =
        {
            ("LibraryDoor", 10f, GameContextId.Library), ("GalleryDoor", 20f, GameContextId.Gallery),
            ("DictionaryDoor", 30f, GameContextId.Dictionary), ("TVDoor", -10f, GameContextId.JukeBox),
            ("StoryBookDoor", -20f, null), ("CatchGamePoint", -30f, null)
        };
        public const float DoorZ = 10f;

        public static void Register()
        {
            SceneRegistry.AddPart(GlobalManagers.Name, 100, () =>
            {
                Build.Set(Host.Find(GlobalManagers.Root + "/RealmManager").GetComponent<RealmManager>(), "mCurrentRealm", RealmID.Hub);
                Build.Set(Host.Find(GlobalManagers.Root + "/ActivityManager").GetComponent<ActivityManager>(), "_RelativePositionAfterActivity", new Vector3(0f, 0f, -4f));
            });

            SceneRegistry.AddPart(Hub.Name, 100, () =>
            {
                Transform root = Host.Find(Hub.Root).transform;
                Transform character = Host.Find(Character).transform;
                Body(character);

                GameObject camera = Build.Go("MainCamera", root, typeof(Camera), typeof(CinemachineBrain));
                camera.tag = "MainCamera";
                Cameras(root, character);

                Box("Ground", root, new Vector3(0f, -0.5f, 0f), new Vector3(400f, 1f, 40f), false).layer = TerrainLayer;
                GameObject wrap = Box("WorldWrap", root, new Vector3(0f, -10f, 0f), new Vector3(WrapHalfWidth * 2f, 1f, 1f), true);
                Build.Set(wrap.AddComponent<WorldWrap>(), "_PlayerTransform", character);

                Props(root);
                foreach ((string name, float x, GameContextId? context) in Doors)
                {
                    GameObject door = Box(name, root, new Vector3(x, 0f, DoorZ), new Vector3(3f, 2f, 3f), true);
                    door.GetComponent<BoxCollider>().center = new Vector3(0f, 1.5f, 0f);
                    if (context != null)
                    {
                        Build.Set(door.AddComponent<HubTriggerPoint>(), "_GameContextId", context.Value);
                    }
                    else if (name == "StoryBookDoor")
                    {
                        door.AddComponent<StoryBookTriggerPoint>();
                    }
                    else
                    {
                        Build.Set(Build.Set(door.AddComponent<ActivityTriggerPoint>(), "_ActivityType", ActivityID.CatchGame), "_PreviewImagePath", "ActivityPreviews/CatchGame");
                    }
                }
            });
        }

        // The player's costumes for CharacterRigHandler: the walking rig of part 40 (with the
        // animation handler, the collider tagged Player) and, hidden, a second one made from it.
        static void Body(Transform character)
        {
            GameObject rig = Host.Find(Character + "/Rig");
            GameObject costume = Object.Instantiate(rig, character);
            costume.name = "Rig1";
            costume.SetActive(false);
            Build.Set(character.gameObject.AddComponent<CharacterRigHandler>(), "_Rigs", new List<GameObject> { rig, costume });

            GameObject trail = Host.Find(Character + "/ParticlesTrail");
            trail.transform.localPosition = new Vector3(1f, 1f, 0f);
            AudioSource source = trail.AddComponent<AudioSource>();
            source.clip = Build.Clip("SFX_ParticleLoopIdle", 1f);
            source.loop = true;
            HubParticleTrail particles = trail.AddComponent<HubParticleTrail>();
            Build.Set(particles, "_NavMeshAgent", character.GetComponent<NavMeshAgent>());
            Build.Set(particles, "_AudioSource", source);
            Build.Set(particles, "_IdleAudioClip", source.clip);
            Build.Set(particles, "_MoveAudioClip", Build.Clip("SFX_ParticleLoop", 1f));
            Build.Set(particles, "_RotateSpeed", 90f);
        }

        // The virtual cameras: the player's (live, following the player, looking down at the ground)
        // and the others at priority 0; the Christmas room's looks at its room.
        static void Cameras(Transform root, Transform character)
        {
            GameObject cameras = Build.Go("Cameras", root, typeof(CinemachineHubManager));
            CinemachineHubManager manager = cameras.GetComponent<CinemachineHubManager>();
            Build.Set(manager, "_PlayerTransform", character);
            Build.Set(manager, "_HubFrontEndHandler", Host.Find(Hub.Root + "/FrontEnd").GetComponent<FrontEndHandler>());
            DailyRewards.SetUpCameraManager(manager);
            foreach (string name in new[] { "Player", "Doors", "OnBoarding", "PaintingEvent", "JigsawEvent", "ObjectEvent", "PresentsEvent", "ChristmasRoom" })
            {
                GameObject go = Build.Go(name + "Camera", cameras.transform, typeof(CinemachineVirtualCamera));
                go.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
                CinemachineVirtualCamera vcam = go.GetComponent<CinemachineVirtualCamera>();
                vcam.Priority = name == "Player" ? 10 : 0;
                Build.Set(manager, "_VirtualCamera" + name, vcam);
                if (name == "Player")
                {
                    vcam.Follow = character;
                    go.transform.position = new Vector3(0f, 8f, -20f);
                    CinemachinePlayerFollow follow = go.AddComponent<CinemachinePlayerFollow>();
                    Build.Set(follow, "_PlayerTransform", character);
                    follow.yOffset = 8f;
                }
                else if (name == "ChristmasRoom")
                {
                    go.transform.position = new Vector3(-61f, 8f, -12f);
                }
            }
        }

        // The props that answer taps (OnMouseDown needs their colliders), away from the trigger points.
        static void Props(Transform root)
        {
            GameObject gramophone = Box("Gramophone", root, new Vector3(-5f, 1f, 15f), Vector3.one, false);
            GramophoneTapManager tap = gramophone.AddComponent<GramophoneTapManager>();
            Color[] colours = { Color.white, Color.red, Color.green, Color.blue, Color.yellow };
            foreach (string notes in new[] { "_Notes", "_NotesTwo" })
            {
                Build.Set(tap, notes, Build.Go(notes.TrimStart('_'), gramophone.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
                Build.Set(tap, notes + "Colours", new List<Color>(colours));
            }
            Build.Go("Record", gramophone.transform, typeof(Turntable));

            GameObject musicBox = Box("MusicBox", root, new Vector3(-3f, 1f, 15f), Vector3.one, false);
            HubGramaphoneTrigger trigger = musicBox.AddComponent<HubGramaphoneTrigger>();
            Build.Set(trigger, "_AudioSource", musicBox.AddComponent<AudioSource>());
            Build.Set(trigger, "_AudioClips", new List<AudioClip> { Build.Clip("MusicBoxTune1", 1f), Build.Clip("MusicBoxTune2", 1f) });

            GameObject broom = Box("Broom", root, new Vector3(3f, 1f, 15f), Vector3.one, false);
            HubInteractWithObject interact = broom.AddComponent<HubInteractWithObject>();
            Build.Set(interact, "_Animator", broom.AddComponent<Animator>());
            Build.Set(interact, "_Object", HubEventsManager.HubObject.Broom);
            Build.Set(interact, "m_minAnimationTime", 8f);
            Build.Set(interact, "m_maxAnimationTime", 12f);
            Build.Set(interact, "_AudioClip", Build.Clip("SFX_Broom", 1f));

            GameObject candle = Box("Candle", root, new Vector3(6f, 1f, 15f), Vector3.one, false);
            HubInteractWithCandle light = candle.AddComponent<HubInteractWithCandle>();
            Build.Set(light, "GameObjectsToToggle", new List<GameObject> { Build.Go("Flame", candle.transform) });
            Build.Set(light, "_CandleOnClip", Build.Clip("SFX_CandleOn", 1f));
            Build.Set(light, "_CandleOffClip", Build.Clip("SFX_CandleOff", 1f));
        }

        static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger)
        {
            GameObject go = Build.Go(name, parent);
            go.transform.position = position;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }
    }
}
