// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text, a UI graphic that keeps the text it is given, and
// TextMeshProUGUI, its Canvas variant. Nothing is laid out or drawn.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        private string m_text = string.Empty;

        public virtual string text
        {
            get
            {
                return m_text;
            }

            set
            {
                m_text = value;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
