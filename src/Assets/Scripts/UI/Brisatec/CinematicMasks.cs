/*
 * Sets an Animator's OpenBool parameter from MessageKit signals: true on SHOW_CINEMATIC_MASKS and
 * false on HIDE_CINEMATIC_MASKS.
 */
using UnityEngine;
using Prime31.MessageKit;

public class CinematicMasks : MonoBehaviour {
	//-------------------------------------------------------------------
	[SerializeField]
	private Animator m_Animator;
	/// <summary>
	/// Hashed once per instance, so SetBool does not look the parameter up by its string name on
	/// every call.
	/// </summary>
	private readonly int OPEN__BOOL_ANIM_ID = Animator.StringToHash("OpenBool");
	//-------------------------------------------------------------------

	//-----Unity Events------

	//-------------------------------------------------------------------
	void Awake()
	{
		// Signals
		MessageKit.addObserver(Signals.SHOW_CINEMATIC_MASKS, ShowCinematicMasks);
		MessageKit.addObserver(Signals.HIDE_CINEMATIC_MASKS, HideCinematicMasks);
		
	}
	//-------------------------------------------------------------------
	void OnDestroy()
	{
		// Removing the observers on destroy keeps MessageKit from calling into a destroyed object.
		MessageKit.removeObserver(Signals.SHOW_CINEMATIC_MASKS, ShowCinematicMasks);
		MessageKit.removeObserver(Signals.HIDE_CINEMATIC_MASKS, HideCinematicMasks);
	}

	//-----Logic------

	//-------------------------------------------------------------------
	void ShowCinematicMasks()
	{
		m_Animator.SetBool(OPEN__BOOL_ANIM_ID, true);
	}
	//-------------------------------------------------------------------
	void HideCinematicMasks()
	{
		m_Animator.SetBool(OPEN__BOOL_ANIM_ID, false);
	}
}
