// Starts the game, lets Title boot for a second, then reads typed commands from standard input, one a line (see README).
// BATTLECAT_DATA names the folder of the saved player (default: a folder under the system temp dir).
using System;
using UnityEngine;

namespace BattleCat.Host
{
    public static class Program
    {
        public static int Main()
        {
            Game.Start(Environment.GetEnvironmentVariable("BATTLECAT_DATA"));
            EngineHost.Run(1f);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Game.Command(line, Console.Out)) break;
            }
            return 0;
        }
    }
}
