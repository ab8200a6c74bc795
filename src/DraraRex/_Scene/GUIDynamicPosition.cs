/*
 * Places this object horizontally at a fraction of the screen width. For example, 0.25 on a
 * 1080-pixel-wide screen converts pixel x 270 at the camera's near plane to a world x, which is
 * negated when rightAlign is set. The y and z values are kept.
 */
using UnityEngine;

public class GUIDynamicPosition : MonoBehaviour 
{
  public Camera referenceCamera;
  public float positionOnWidth;
  public bool rightAlign;


  private int inverse = 1;

  void Start ()
  {
    if (referenceCamera == null)
    {
      referenceCamera = Engine.GetGUICamera ();
    }
    float floatX = referenceCamera.ScreenToWorldPoint (new Vector3 (Screen.width*(positionOnWidth), 0f, referenceCamera.nearClipPlane)).x;
    if (rightAlign) inverse = -1;
    transform.position = new Vector3 (floatX*inverse , transform.position.y, transform.position.z);
  }
}
