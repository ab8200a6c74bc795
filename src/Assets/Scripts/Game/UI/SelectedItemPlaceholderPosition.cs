/*
 * Sets the object's x to -8.47 times the screen's width/height ratio once at start (about -15.06
 * at 16:9), keeping y and z.
 */
using UnityEngine;

public class SelectedItemPlaceholderPosition : MonoBehaviour
{
		static float ratio = -8.47f;
		void Start ()
		{
				float r = (float)Screen.width / Screen.height;
				this.transform.position = new Vector3 (ratio * r, this.transform.position.y, this.transform.position.z);

		}
}
