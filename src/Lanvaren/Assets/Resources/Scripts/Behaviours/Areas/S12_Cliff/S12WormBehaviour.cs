/*
 * Moves the worm to a random spot each time WormPop is called, and lets the player take it.
 * WormPop returns the worm animation's length so that a caller can wait for it. Behave hides the
 * worm, adds it to the inventory, sets the taken flag, saves and destroys the parent after one
 * second.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12WormBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12WormBehaviour : InteractiveObjectBehaviour
{
	public SkinnedMeshRenderer body;
	public MeshRenderer eyes;
	public GameObject worm;
	public Transform wormDialoguePivot;
	public AudioSource wormPopAudioSource;
	public AudioClip wormGetAudioClip;
	private int rand;
	/// <summary>
	/// Each entry holds a world position in x, y and z, and a yaw angle in degrees in w.
	/// </summary>
	private readonly Vector4[] wormPosition = new Vector4[]
	{
		new Vector4(-15.84f, 2.2f, 13.36f, 0),
		new Vector4(-7.6f, 1.15f, 13.6f, -19),
		new Vector4(-10, 1.8f, 10.6f, -10),
		new Vector4(-20.4f, 0.85f, 20.2f, 50),
		new Vector4(-20.45f, 2.1f, 14.5f, 40),
		new Vector4(-18.8f, 2.2f, 13.2f, 20),
	};
	private bool behaveIsDone = true;
	/// <summary>
	/// Index of the previous spot. It starts at -1 so that the first pick is unrestricted.
	/// </summary>
	private int randomBuffer = -1;

// ========================================================================== //

	public override void Behave ()
	{
		if (behaveIsDone)
		{
			Engine.SetTouchEnabled(false);

			behaveIsDone = false;
			StartCoroutine(TakeWorm());
		}
	}

	public float WormPop ()
	{
		rand = Random.Range(0,6);
		// Rerolls until the pick differs from the last one, so the worm never pops at the same
		// spot twice in a row. Integer Random.Range(0,6) yields 0 to 5.
		while(rand == randomBuffer)
		{
			rand = Random.Range(0,6);
		}
		randomBuffer = rand;
		worm.transform.position = new Vector3(wormPosition[rand].x, wormPosition[rand].y, wormPosition[rand].z);
		worm.transform.rotation = new Quaternion(0,0,0,0);
		worm.transform.Rotate(new Vector3(0, wormPosition[rand].w, 0));

		wormPopAudioSource.Play();

		AnimationManager.PlayAnimation(gameObject, "worm");
		Engine.SetTouchEnabled(true);

		Engine.GetDialogBallon().Pop("D12_WORM", wormDialoguePivot);

		return GetComponent<Animation>()["worm"].length;
	}
	
	private void HideObject ()
	{
		body.GetComponent<Collider>().enabled = false;
		body.enabled = false;
		eyes.enabled = false;
	}

	private IEnumerator TakeWorm ()
	{
		Engine.GetDialogBallon().Hide();
		HideObject();

		WELVEREX_SoundFxManager.PlaySoundFx(wormGetAudioClip);

		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.WORM));
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_WORM_TAKEN);
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);

		Destroy(transform.parent.gameObject, 1);

		yield return null;
	}
}
