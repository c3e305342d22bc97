namespace FiveLineDefence
{
    /// <summary>
    /// The program's start.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Creates the game and runs it until its window is closed.
        /// </summary>
        private static void Main()
        {
            using var game = new MyGame.FiveLineDefence();
            game.Run();
        }
    }
}
