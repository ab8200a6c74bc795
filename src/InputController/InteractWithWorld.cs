using Prime31.MessageKit;
using UnityEngine;
using Brisatec.Inputs;
using Brisatec.Framework;

/// <summary>
/// Interact with world by Press in Touch Device or Left Mouse Button or Xbox's A button
/// </summary>
public class InteractWithWorld : MonoBehaviour
{
    public const float RAY_DISTANCE = 150f;

    private Ray ray;

    private RaycastHit hit;

    private void Awake()
    {
        InputManager.OnWorldAction += raycast;
    }

    private void OnDestroy()
    {
        InputManager.OnWorldAction -= raycast;
    }

    private void raycast(Vector3 _touchPosition)
    {
        if (PlayerInteractivityManager.PlayerInteractivityMode == PlayerInteractivityMode.World ||
            PlayerInteractivityManager.PlayerInteractivityMode == PlayerInteractivityMode.MainMenuUI)
            if (Engine.IsTouchEnabled())
            {
                onTouchEnabled(_touchPosition);
            }
            else
            {
                onTouchDisabled(_touchPosition);
            }
    }

    /// <summary>
    /// Raycast on touch enabled devices.
    /// </summary>
    /// <param name="_touchPosition">touch position</param>
    private void onTouchEnabled(Vector3 _touchPosition)
    {
        MessageKit<Vector3>.post(11, _touchPosition);

        ray = Engine.GetGUICamera().ScreenPointToRay(_touchPosition);
        if (Physics.Raycast(ray, out hit, 100f))
        {
            if (hit.collider.gameObject.GetComponent<InteractiveObject>() != null)
                if (hit.collider.gameObject.GetComponent<InteractiveObject>().ContainsTag("DIALOG_BALLOON"))
                {
                    //hiding speech balloon
                    Engine.GetDialogBallon().Hide();
                    return;
                }
        }

        //hide word balloon if it is active
        Engine.GetDialogBallon().Hide();
        ray = Engine.GetActiveCamera().ScreenPointToRay(_touchPosition);
        if (Physics.Raycast(ray, out hit, RAY_DISTANCE))
        {
            var _interactObj = hit.collider.gameObject.GetComponent<InteractiveObject>();
            if (_interactObj != null)
            {
                MessageKit<Vector3>.post(10, hit.point);
                _interactObj.Behave();
            }
            else
            {
                //did not hit walkable object or interactive object but hit something..
                if (Engine.GetInventory().GetSelectedItem() != INVENTORY_ITEM.NULL)
                {
                    StartCoroutine(Engine.GetInventory().RejectSelectedItem());
                }
            }
        }
        else //did not hit anything propper
        {
            if (Engine.GetInventory().GetSelectedItem() != INVENTORY_ITEM.NULL)
            {
                StartCoroutine(Engine.GetInventory().RejectSelectedItem());
            }
        }
    }

    /// <summary>
    /// Raycast on unsupported touch devices (mouse position).
    /// </summary>
    /// <param name="_touchPosition">touch position</param>
    private void onTouchDisabled(Vector3 _touchPosition)
    {
        if (Engine.GetActiveCamera() != null)
        {
            ray = Engine.GetActiveCamera().ScreenPointToRay(_touchPosition);
            if (Physics.Raycast(ray, out hit, RAY_DISTANCE))
            {
                var _interactObj = hit.collider.gameObject.GetComponent<InteractiveObject>();
                if (_interactObj != null)
                {
                    MessageKit<Vector3>.post(10, hit.point);
                }
            }
        }
    }
}
