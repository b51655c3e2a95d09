namespace Host
{
    /// <summary>Scene 1, "Game".</summary>
    internal static class GameScene
    {
        public static void Build() { }
    }
}
