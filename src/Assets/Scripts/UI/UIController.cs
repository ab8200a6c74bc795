using UnityEngine;

namespace Brisatec.LUXBOX.Windows
{
    public class UIController : MonoBehaviour
    {
    }
}
