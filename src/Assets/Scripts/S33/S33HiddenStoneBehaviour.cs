/*
 * Places the hidden stone by saved progress and moves it between its shown and hidden spots on
 * request. The altar collider is only enabled while the puzzle is unsolved.
 */
using UnityEngine;

public class S33HiddenStoneBehaviour : MonoBehaviour
{
    public Transform showLocation;
    public Transform hideLocation;
    public TransformLerpAnimation tranformLerp;
    public AudioSource stoneAudio;
    public Collider altarLocationCollider;

    private void Start ()
    {
		// A taken cup is checked first, so the stone stays hidden even though the puzzle is also
		// solved.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_STONE_CUP_TAKEN))
		{
			altarLocationCollider.enabled = false;
			transform.position = hideLocation.position;
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED))
        {
            altarLocationCollider.enabled = false;
            transform.position = showLocation.position;
        }
		else
		{
			altarLocationCollider.enabled = true;
			transform.position = hideLocation.position;
		}
    }

    /// <summary>
    /// Starts a 3-second lerp and returns the same 3 seconds, so callers can wait for the move to
    /// end.
    /// </summary>
    public float ShowStone()
    {
        stoneAudio.Play();
        tranformLerp.Lerp(showLocation, 3.0f);
        return 3.0f;
    }

    public float HideStone()
    {
        stoneAudio.Play();
        tranformLerp.Lerp(hideLocation, 3.0f);
        return 3.0f;
    }
}
