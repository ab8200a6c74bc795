/*
 * Attaches this cloth to the scene object named "drawer 2" at a fixed local offset, so it moves
 * with that drawer.
 */
using UnityEngine;

public class S11TableclothBehaviour : MonoBehaviour
{
    /// <summary>
    /// Local x, y, z offset under the drawer, read in order.
    /// </summary>
    readonly float[] position = {-0.7f, 0.7f, 0 };

    void Start()
    {
        Transform drawer2 = GameObject.Find("drawer 2").transform;
        transform.parent = drawer2;
        transform.localPosition = new Vector3(position[0], position[1], position[2]);
    }
}
