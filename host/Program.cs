// The start, doing Unity's part for the game: sets where the game's files go, registers the scenes of the build and
// the code that builds them (Scenes), loads the first scene and runs the frames at a fixed frame time until the game
// quits (Application.Quit) or the given seconds have passed. Debug output goes to the console.
//   dotnet run --project host -- [--data <folder>] [--seconds <n>] [--stats <url>]
// Without --stats, the stats server's stand-in (stubs/StatsServer) is started on this machine for the run.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        #region Options

        public const float FRAME_TIME = 1f / 30f;

        // The stats server the analytics client posts to (WELVEREX.Analytics.Analytics) when a launch names none: a
        // loopback address where nothing listens (a run without --stats starts the stand-in server instead).
        public const string DEFAULT_STATS_SERVER = "http://127.0.0.1:8090/games/index.php";

        public static readonly string DefaultDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mii");

        #endregion

        public static int Main(string[] args)
        {
            string dataPath = DefaultDataPath;
            string statsServer = null;
            float seconds = float.PositiveInfinity;

            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--data":
                        dataPath = value;
                        break;
                    case "--seconds":
                        seconds = float.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--stats":
                        statsServer = value;
                        break;
                    default:
                        Console.Error.WriteLine("usage: host [--data <folder>] [--seconds <n>] [--stats <url>]");
                        return 1;
                }
                i++;
            }

            StatsServer statsServerStandIn = null;
            if (statsServer == null)
            {
                statsServerStandIn = new StatsServer();
                statsServer = statsServerStandIn.Start();
            }

            Boot(dataPath, statsServer);
            Run(seconds);

            if (statsServerStandIn != null)
            {
                statsServerStandIn.Stop();
            }
            return 0;
        }

        // Registers the build's scenes and their builders, sets the data folder and asks for the first scene (build
        // index 0), which loads with the first frame.
        public static void Boot(string dataPath, string statsServer = DEFAULT_STATS_SERVER)
        {
            Directory.CreateDirectory(dataPath);
            StandIn.SetPersistentDataPath(dataPath);
            Scenes.Register(statsServer);
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }

        // Runs frames until the game quits or the seconds have passed; whether it quit.
        public static bool Run(float seconds)
        {
            return StandIn.RunUntil(() => StandIn.QuitRequested, seconds, FRAME_TIME);
        }
    }
}
