/*
 * A plain stand-in for the colouring minigame's scene ColoringGame, which the gallery's colouring
 * button opens: the first commit holds no colouring scripts, so the scene is its root and the
 * minigame exit button (MinigameUiHandler) that the other minigame scenes have.
 */
namespace ExampleHost.Scenes
{
    public static class ColoringGame
    {
        public const string Name = "ColoringGame";

        public static void Register()
        {
            SceneRegistry.AddPart(Name, 0, () => MinigameEntry.ExitButton(Build.Go(Name).transform));
        }
    }
}
