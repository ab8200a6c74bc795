/*
 * Registers this GameObject with AdditiveSceneManager under its serialized state number when it
 * awakes.
 */
using UnityEngine;

namespace WELVEREX.FX.AdditiveScenes
{
    public class AdditiveSceneRoot : MonoBehaviour
    {
        [SerializeField]
        private int state;

        private void Awake()
        {
            AdditiveSceneManager.SetSceneRoot(state, gameObject);
        }
    }
}
