// Stand-in for Unity's UnityEngine.Application. persistentDataPath is the folder StandIn set, else ~/.local/share/Mii/
// (made when first asked). OpenURL opens no browser: the address is printed and kept in StandIn.OpenedUrls. Quit calls
// OnApplicationQuit on the scripts, saves PlayerPrefs (as Unity on quitting) and sets StandIn.QuitRequested, on which
// the host stops.
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        internal const string ProductName = "Mii";
        internal static string s_PersistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", ProductName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string identifier => "com.brisatec." + ProductName.ToLowerInvariant();

        public static void OpenURL(string url)
        {
            StandIn.OpenedUrls.Add(url);
            Console.Out.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Loop.OnApplicationQuit();
            PlayerPrefs.Save();
            StandIn.QuitRequested = true;
        }
    }
}
