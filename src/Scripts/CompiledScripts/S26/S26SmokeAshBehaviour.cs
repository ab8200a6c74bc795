/*
 * Drives one falling hot stone. Each stone gets a random rotation and a scale between 0.3 and 0.8,
 * and falls every frame until it hits a collider tagged as snow. On landing it hides its rock,
 * plays smoke and is destroyed ten seconds later. Stones caught with the empty bucket add to a
 * counter shared by all stones. The first catch shows a "not enough" message, the second and third
 * just vanish, and the fourth fills the bucket with stones and saves that flag.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S26-Snow Mountain/S26SmokeAshBehaviour")]
public class S26SmokeAshBehaviour : InteractiveObjectBehaviour
{

	public float speed = 1;
	public ParticleSystem smokePS;
	public MeshRenderer rockMeshRenderer;

	/// <summary>
	/// The counter is static, so every stone shares it and it outlives each stone.
	/// S26ResetSmokeAshCountBehaviour sets it back to zero.
	/// </summary>
	private static int smokeAshCount = 0;
	private Transform thisTransform;

	private bool move = true;


	void Start()
	{
		thisTransform = transform;
		rockMeshRenderer.transform.rotation = UnityEngine.Random.rotation;
		rockMeshRenderer.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.3f,0.8f);
	}

	public override void Behave()
	{
		Engine.GetDialogBallon().Pop("S26_RED_HOT_STONE");
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		if(selectedItem == INVENTORY_ITEM.BUCKET_EMPTY)
		{
			smokeAshCount++;
			Debug.Log("Smoke Ash Count :: " + smokeAshCount);
			rockMeshRenderer.enabled = false;
			move = false;

			// Counts 2 and 3 fall through to the last branch; the bucket only fills once the count
			// passes 3, at the fourth catch.
			if(smokeAshCount == 1)
			{
				Engine.SetTouchEnabled(false);
				StartCoroutine(InformAboutCount());
			}
			else if(smokeAshCount > 3)
			{
				Engine.SetTouchEnabled(false);
				StartCoroutine(FillBucketWithSmokeAsh());
			}else{
				// No coroutine runs on this path, so the object can be deactivated at once.
				// Destroy still frees it ten seconds later.
				gameObject.SetActive(false);
				Destroy(gameObject,10);
			}

		} 
	}
	
	private IEnumerator InformAboutCount ()
	{
		Engine.GetDialogBallon().Pop("D26_NOT_ENOUGH_REDHOT_STONES");
		yield return new WaitForSeconds(4f);
		Engine.GetDialogBallon().Hide();
		Engine.SetTouchEnabled(true);
		Destroy(gameObject,10);
		gameObject.SetActive(false);
	}

private IEnumerator FillBucketWithSmokeAsh()
{
	Engine.GetInventory().RemoveItem(INVENTORY_ITEM.BUCKET_EMPTY);
	yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.BUCKET_STONES));
	Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S26_BUCKET_FULL_WITH_STONES);
	IOManager.SaveGame();
	Engine.SetTouchEnabled(true);
	Destroy(gameObject,10);
	gameObject.SetActive(false);
}



public static void ResetSmokeAshCount()
{
	smokeAshCount = 0;
}

	void Update()
	{
			if(move)
			{
				thisTransform.Translate(Vector3.down * speed * Time.deltaTime);
			}
	}

	/// <summary>
	/// The other collider needs an InteractiveObject component. Only a collider tagged "SNOW
	/// COLLIDER" stops the fall and starts the smoke.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		Debug.Log("Collide");
		if(other.GetComponent<InteractiveObject>().ContainsTag("SNOW COLLIDER"))
		{
			move = false;
			rockMeshRenderer.enabled = false;
			smokePS.Play();
			Destroy(gameObject,10);
		}
	}
}
