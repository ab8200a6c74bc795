// Stand-in for the Google Play expansion-file (OBB) plug-in (namespace GooglePlayOBBSolution): a store/device
// stand-in. There is no store to download from; the main expansion counts as present when the game's data folder
// (the Resources folder the stand-in loads from, beside the program) is there.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayOBBSolution
{
    public static class OBBManager
    {
        private static string s_MainOBBPath;

        public static bool HasMainOBB
        {
            get
            {
                return s_MainOBBPath != null && Directory.Exists(s_MainOBBPath);
            }
        }

        public static void Init()
        {
            s_MainOBBPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        public static void CheckOBB()
        {
            if (!HasMainOBB)
            {
                Debug.LogWarning("Main expansion file not found at " + s_MainOBBPath + " and there is no store to download it from.");
            }
        }
    }
}
