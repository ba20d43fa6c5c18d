namespace LaserBreaker
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (LaserBreakerGame game = new LaserBreakerGame())
            {
                game.Run();
            }
        }
    }
#endif
}
