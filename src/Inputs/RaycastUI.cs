/*
 * Turns a screen position from InputManager's mobile UI event into a click: the GraphicRaycaster
 * on this object finds the UI graphics under that point, and the hierarchy is walked upward from
 * the first hit to the nearest Button or Toggle. An interactable Button fires its onClick
 * handlers, and an interactable Toggle is flipped. Start subscribes to the event and OnDestroy
 * unsubscribes.
 */
namespace Brisatec.Inputs {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    
    public class RaycastUI : MonoBehaviour {
        
        private UnityEngine.UI.GraphicRaycaster m_Raycaster;

        private PointerEventData m_PointerEventData;

        private EventSystem m_EventSystem;

        private Button m_Button;

        private Toggle m_Toggle;
        
        /// <summary>
        /// Reused on every raycast and cleared first, so hits from an earlier position never
        /// remain.
        /// </summary>
        private List<RaycastResult> m_Results = new System.Collections.Generic.List<RaycastResult>();
        
        private void Start() {
            this.m_Raycaster = GetComponent<GraphicRaycaster>();
            this.m_EventSystem = GetComponent<EventSystem>();
            this.m_PointerEventData = new PointerEventData(this.m_EventSystem);
            InputManager.OnMobileUIAction += this.RaycastUICanvas;
        }

        private void OnDestroy() {
            InputManager.OnMobileUIAction -= this.RaycastUICanvas;
        }

        private void RaycastUICanvas(Vector3 position) {
            this.m_PointerEventData.position = position;
            this.m_Results.Clear();
            this.m_Raycaster.Raycast(this.m_PointerEventData, this.m_Results);
            if ((this.m_Results.Count > 0)) {
                // Only the first result is checked, and only it and its ancestors.
                this.CheckForInteractionRecursive(this.m_Results[0].gameObject.transform);
            }
        }
        
        private void CheckForInteractionRecursive(Transform initTransform) {
            while ((initTransform != null)) {
                initTransform = this.CheckChildAndGetParent(initTransform);
            }
        }
        
        private Transform CheckChildAndGetParent(Transform child) {
            this.m_Button = child.GetComponent<Button>();
            if ((this.m_Button != null)) {
                if (this.m_Button.IsInteractable()) {
                    this.m_Button.onClick.Invoke();
                }
                // Returning null ends the walk, so a Button that is not interactable still hides
                // any control above it.
                return null;
            }
            
            this.m_Toggle = child.GetComponent<Toggle>();
            if ((this.m_Toggle != null)) {
                if (this.m_Toggle.IsInteractable()) {
                    this.m_Toggle.isOn = (!(this.m_Toggle.isOn));
                }
                return null;
            }
            // At the root, parent is null, which ends the loop with no action.
            return child.parent;
        }
    }
}
