// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames): the sign-in and achievements service is
// not here, so PlayGamesPlatform answers "not signed in": every callback gets false and the achievements screen
// only says that the service is missing.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform s_Instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new PlayGamesPlatform();
                }
                return s_Instance;
            }
        }

        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback(false);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            callback(false);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Google Play Games is not available here: no achievements screen to show.");
        }
    }
}

// The game imports GooglePlayGames.BasicApi without using anything from it; this keeps the namespace in being.
namespace GooglePlayGames.BasicApi
{
    internal static class NamespaceMarker
    {
    }
}
