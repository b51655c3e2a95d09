namespace Host
{
    /// <summary>The build list: scene 0 "Menu" and scene 1 "Game", built from the game's classes.</summary>
    public static partial class Scenes
    {
        public static void BuildMenu() { }

        public static void BuildGame() { }
    }
}
