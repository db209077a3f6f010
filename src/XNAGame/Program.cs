namespace XNAGame
{
    static class Program
    {
        /// <summary>
        /// Held in a static so other classes, such as Ball when collecting power-ups, can reach the
        /// running game through Program.game.
        /// </summary>
        public static Game1 game;

        /// <summary>
        /// The main entry point for the application. 
        /// Simply creates a new instance of the Game class
        /// and calls the Run method. 
        /// </summary>
        static void Main(string[] args)
        {
            using (game = new Game1(args))
            {
                game.Run();
            }
        }
    }
}
