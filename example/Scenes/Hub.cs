/*
 * 08_Hub as the start and the front-end menu read it (part 0; the hub world's parts follow): the
 * player (PlayerGlobals over its CharacterMoveHandler with a NavMeshAgent and a particle trail) and
 * FrontEndHandler with its menu (play and parents' corner buttons, and the dev scene's
 * ChangeSceneButton) and the back button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace ExampleHost.Scenes
{
    public static class Hub
    {
        public const string Name = "08_Hub";
        public const string Root = "Hub";

        public static void Register()
        {
            SceneRegistry.AddPart(Name, 0, () =>
            {
                Transform root = Build.Go(Root).transform;
                CharacterMoveHandler move = Player(root, "Character").GetComponent<CharacterMoveHandler>();

                Transform canvas = Build.Ui("FrontEnd", root, typeof(Canvas), typeof(FrontEndHandler)).transform;
                FrontEndHandler frontEnd = canvas.GetComponent<FrontEndHandler>();
                GameObject menu = Build.Ui("Menu", canvas);
                Build.Button(menu.transform, "PlayButton", frontEnd, "OnClickPlay");
                Build.Button(menu.transform, "ParentsCornerButton", frontEnd, "OnClickParentsCorner");
                Build.Set(Build.Button(menu.transform, "DevSceneButton").gameObject.AddComponent<ChangeSceneButton>(), "GameContextId", GameContextId.DevScene);
                Button back = Build.Button(canvas, "BackButton", frontEnd, "OnClickBack");
                Build.Set(frontEnd, "_FrontEndUI", new List<GameObject> { menu });
                Build.Set(frontEnd, "_BackButton", back.gameObject);
                Build.Set(frontEnd, "_MoveHandler", move);
            });
        }

        // The player under Player (PlayerGlobals): its character, with the agent and the move handler.
        public static GameObject Player(Transform root, string name)
        {
            Transform player = Build.Go("Player", root, typeof(PlayerGlobals)).transform;
            GameObject character = Build.Go(name, player, typeof(NavMeshAgent), typeof(CharacterMoveHandler));
            CharacterMoveHandler move = character.GetComponent<CharacterMoveHandler>();
            Build.Set(move, "_NavMeshAgent", character.GetComponent<NavMeshAgent>());
            Build.Set(move, "_ParticlesTrail", Build.Go("ParticlesTrail", character.transform));
            return character;
        }
    }
}
