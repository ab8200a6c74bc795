/*
 * Plays the organ melody as two layered clips, one per lever bank, chosen from the lever flags. A
 * lever calls Behave after it is pulled down, and playback starts only when at least one lever in
 * each bank is down. A lever calls StopMusic when it is raised, which stops both sources.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S15-Cave/S15OrganMusicBehaviour")]
public class S15OrganMusicBehaviour : MonoBehaviour
{

    #region Private Var
    // Audio sources
    public AudioSource sourceL;
	public AudioSource sourceR;
	// Clips
	public AudioClip[] melodyL;
	public AudioClip[] melodyR;
    #endregion

    #region Public
    public void StopMusic()
	{
		sourceL.Stop();
		sourceR.Stop();
	}
    #endregion

    #region Implementation

	// Start music
	private void StartMusic()
	{
		// Both sources are stopped first, so a new pairing restarts both clips from the beginning.
		sourceL.Stop();
		sourceR.Stop();

		// Left
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L1_DOWN))
		{
			// Levers 1 to 3 map to indices 0 to 2, so each melody array needs at least three
			// clips.
			sourceL.clip = melodyL[0];
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L2_DOWN))
		{
			sourceL.clip = melodyL[1];
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L3_DOWN))
		{
			sourceL.clip = melodyL[2];
		}

		// Right
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R1_DOWN))
		{
			sourceR.clip = melodyR[0];
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R2_DOWN))
		{
			sourceR.clip = melodyR[1];
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R3_DOWN))
		{
			sourceR.clip = melodyR[2];
		}

		// Play both
		sourceL.Play();
		sourceR.Play();
	}
    #endregion

    #region Public

	// Called if the lever puzzle is complete from the organ levers
	public void Behave()
	{
		// Check that both are active
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L1_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L2_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_L3_DOWN))
		{
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R1_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R2_DOWN) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LEVER_R3_DOWN))
			{
				StartMusic();
			}
		}
	}

    #endregion
}
