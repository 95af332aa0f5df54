// Starts the game and reads typed commands from standard input, one a line (see README).
// BATTLECAT_DATA names the folder of the saved player (default: a folder under the system temp dir).
using System;

namespace BattleCat.Host
{
    public static class Program
    {
        public static int Main()
        {
            Game.Start(Environment.GetEnvironmentVariable("BATTLECAT_DATA"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Game.Command(line, Console.Out)) break;
            }
            return 0;
        }
    }
}
