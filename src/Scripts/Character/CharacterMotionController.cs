/*
 * Holds an ordered list of waypoint transforms for a character path and, in the editor, draws them
 * as gizmos: a colored cube per waypoint, a blue facing ray, and lines between neighbours that
 * turn magenta when two points are more than MAX_DISTANCE apart on the ground plane. While
 * drawing, it also refreshes estimatedDuration at one walk-cycle length per step, so the inspector
 * shows a rough path time.
 */
using UnityEngine;

[AddComponentMenu("Character/Character Motion Controller")]
public class CharacterMotionController : MonoBehaviour
{
    public Transform LastLocation
    {
        get
        {
            // Needs at least one location; an empty array makes the index -1 and throws.
            return characterLocation[characterLocation.Length - 1];
        }
    }

    public bool startFromFirstLocation;
    public float estimatedDuration;
    public Transform[] characterLocation;

    private const float MAX_DISTANCE = 2.0f;
    private const float WALK_ANIMATION_DURATION = 0.833f;
    /// <summary>
    /// Loop counter kept as a field and shared by both gizmo methods, which is why each loop resets
    /// it to 0.
    /// </summary>
    private int i = 0;

    private Vector2 xzLocation1;
    private Vector2 xzLocation2;

    public int GetLocationsDuration()
    {
        // The step count is the number of locations, one fewer when startFromFirstLocation is set;
        // for example, 4 locations give 3.
        int duration = characterLocation.Length;

        if (duration > 0)
        {
            if (startFromFirstLocation)
            {
                duration--;
            }
        }

        return duration;
    }

    private void OnDrawGizmos()
    {
        for (i = 0; i < characterLocation.Length; i++)
        {
            if (i == 0)
            {
                Gizmos.color = Color.green;
            }
            else if (i == characterLocation.Length - 1)
            {
                Gizmos.color = Color.red;
            }
            else
            {
                Gizmos.color = new Color(1.0f, 0.5f, 0.0f);
            }

            Gizmos.matrix = characterLocation[i].localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one * 0.2f);
            // Reset to identity so the ray and lines below use world positions rather than the
            // waypoint's local space.
            Gizmos.matrix = Matrix4x4.identity;

            Gizmos.color = Color.blue;
            Gizmos.DrawRay(characterLocation[i].position, characterLocation[i].forward);

            if (i > 0)
            {
                // Heights are dropped, so only horizontal spacing is compared; two points 3 units
                // apart in x turn the link magenta whatever their heights.
                xzLocation1 = new Vector2(characterLocation[i - 1].position.x, characterLocation[i - 1].position.z);
                xzLocation2 = new Vector2(characterLocation[i].position.x, characterLocation[i].position.z);

                if (Vector2.Distance(xzLocation1, xzLocation2) > MAX_DISTANCE)
                {
                    Gizmos.color = Color.magenta;
                }
                else
                {
                    Gizmos.color = Color.green;
                }

                Gizmos.matrix = Matrix4x4.identity;
                Gizmos.DrawLine(characterLocation[i - 1].position, characterLocation[i].position);
            }
        }

        if (characterLocation.Length > 0)
        {
            // Same count rule as GetLocationsDuration, scaled by 0.833 seconds: 3 locations with
            // startFromFirstLocation give 0.833 * 3 - 0.833 = 1.666. With no locations the
            // previous value is kept.
            estimatedDuration = WALK_ANIMATION_DURATION * characterLocation.Length;

            if (startFromFirstLocation)
            {
                estimatedDuration = estimatedDuration - WALK_ANIMATION_DURATION;
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        for (i = 0; i < characterLocation.Length; i++)
        {
            if (i == 0)
            {
                Gizmos.color = Color.green;
            }
            else if (i == characterLocation.Length - 1)
            {
                Gizmos.color = Color.red;
            }
            else
            {
                Gizmos.color = new Color(1.0f, 0.5f, 0.0f);
            }

            Gizmos.matrix = characterLocation[i].localToWorldMatrix;
            Gizmos.DrawCube(Vector3.zero, Vector3.one * 0.2f);
        }
    }
}
