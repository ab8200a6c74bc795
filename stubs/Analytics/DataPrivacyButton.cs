// Stand-in for Unity Analytics' UnityEngine.Analytics.DataPrivacyButton: a UI Button whose OpenDataPrivacyUrl opens
// a privacy address through Application.OpenURL. The real button first asks Unity's data-privacy service for a
// per-player address; without that service it opens Unity's privacy policy page.
using UnityEngine.UI;

namespace UnityEngine.Analytics
{
    public class DataPrivacyButton : Button
    {
        private const string PRIVACY_URL = "https://unity.com/legal/privacy-policy";

        public void OpenDataPrivacyUrl()
        {
            Application.OpenURL(PRIVACY_URL);
        }
    }
}
