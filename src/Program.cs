namespace sleep
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (SleepGame game = new SleepGame())
            {
                game.Run();
            }
        }
    }
#endif
}
