/*
 * Plays feedback whenever an ITEM_REJECTED message is posted. It moves the animated object to the
 * screen position of the last world action recorded by InputManager, then plays the sound and
 * fires RejectTrigger. It listens from Awake until OnDestroy.
 */
using Brisatec.Actions;
using Brisatec.Framework;
using Brisatec.Inputs;
using Prime31.MessageKit;
using UnityEngine;

namespace Brisatec.UI
{
    public class ItemRejectionUI : MonoBehaviour
    {
        [SerializeField]
        private AudioSource m_ItemRejectionAudioSource;
        [SerializeField]
        private Transform m_ItemRejectionAnimationObject;
        [SerializeField]
        private Animator m_Animator;

        private readonly int REJECT_TRIGGER_ANIM_PARAM_ID = Animator.StringToHash("RejectTrigger");

        private void Awake()
        {
            MessageKit.addObserver(MessageType.ITEM_REJECTED, PlayItemRejectionEffects);
        }

        private void OnDestroy()
        {
            MessageKit.removeObserver(MessageType.ITEM_REJECTED, PlayItemRejectionEffects);
        }

        private void PlayItemRejectionEffects()
        {
            Vector3 position = InputManager.lastOnWorldActionScreenPosition;
            // Moved before the trigger fires, so the animation starts at the spot the player acted
            // on.
            m_ItemRejectionAnimationObject.position = position;
            m_ItemRejectionAudioSource.Play();
            m_Animator.SetTrigger(REJECT_TRIGGER_ANIM_PARAM_ID);
        }
    }
}
