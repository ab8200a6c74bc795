/*
 * Shows one task row whose circle, tick and text follow a message panel's fade. The tick
 * component's enabled flag also serves as the completion state, which IsTaskCompleted reads back.
 */
using UnityEngine;

public class TaskUI : MonoBehaviour
{
	public WELVEREX_MessagePanelColorParenting circleColorParenting;
	public WELVEREX_MessagePanelColorParenting tickColorParenting;
	public WELVEREX_MessagePanelColorParenting textColorParenting;
	public TextMesh taskTextMesh;

	public void InitTask (TASK task, bool completed, WELVEREX_MessagePanelUI messagePanelUI)
	{
		circleColorParenting.messagePanelUI = messagePanelUI;
		tickColorParenting.messagePanelUI = messagePanelUI;
		textColorParenting.messagePanelUI = messagePanelUI;
		// The label key is the enum name plus a suffix; for example, a task named X looks up
		// X_TASK.
		taskTextMesh.text = Language.T (task.ToString () + "_TASK");

		if (completed)
		{
			// A disabled colour-parenting component skips its Update, so the tick stops following
			// the panel's alpha and visibility.
			tickColorParenting.enabled = true;
		}
		else
		{
			tickColorParenting.enabled = false;
		}
	}

	public void CompleteTask ()
	{
		tickColorParenting.enabled = true;
	}

	public bool IsTaskCompleted ()
	{
		return tickColorParenting.enabled;
	}

	public void DestroyTask ()
	{
		Destroy (gameObject);
	}
}
