/*
 * Sets up a debug button that toggles a given camera's GameObject on and off, labels it with the
 * camera name and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.Debugging
{
	public class DebugCameraButton : MonoBehaviour
	{
		public DebugCameraButton Init(Camera camera)
		{
			GetComponent<Button>().onClick.AddListener(() => { camera.gameObject.SetActive(!camera.gameObject.activeSelf); });
			GetComponentInChildren<Text>().text = camera.name;
			gameObject.SetActive(true);
			return this;
		}
	}
}
