/*
 * Moves the object to a serialized world position during Awake.
 */
using UnityEngine;

public class WELVEREX_RelocateOnStart : MonoBehaviour {
    [SerializeField]
    private Vector3 position = Vector3.zero;

    void Awake () {
        transform.position = position;
    }
}
