/*
 * Grows corn flowers from fallen seeds on level 2. Start disables the object outside level 2 or
 * once the corn has been taken; otherwise Init restores saved progress. Behave acts only after the
 * seeds-fallen flag is set and before the bloom flag is set. CornFlowerBloomBehaviour then spawns
 * one flower per seed, sets the bloom flag, saves and destroys this object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12CornSeedsBehaviour")]
public class S12CornSeedsBehaviour : InteractiveObjectBehaviour
{
	public GameObject[] seeds;
	public AnimationClip seedsFallAnimationClip;
	public AnimationClip cornFlowerBloomAnimationClip;

	private const string treeSeedsFallAnimation = "tree-seeds-fall";
	private const string cornFlowerBloomAnimation = "corn-flower-bloom";

	private bool behaveIsDone = true;

	// ========================================================================== //
	
	private void Start ()
	{
		if (LevelManager.CurrentLevel != LEVEL.LEVEL_2)
		{
			gameObject.SetActive(false);
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CORN_FLOWER_TAKEN))
		{
			gameObject.SetActive(false);
		}
		else
		{
			StartCoroutine(Init());
		}
	}
	
	private IEnumerator Init ()
	{
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CORN_FLOWER_TAKEN) == false)
		{
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CORN_SEEDS_FALLEN))
			{
				// Restores fallen seeds by jumping the fall animation straight to its last frame.
				AnimationManager.SetAnimationToEndFrame(gameObject, seedsFallAnimationClip.name);
			}

			yield return new WaitForEndOfFrame();

			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONR_FLOWER_BLOOMED))
			{
				// Rebuilds the flowers of an earlier bloom already at the end of their bloom
				// animation, taking positions from this transform's children, then destroys this
				// object.
				GameObject[] _cornFlower = new GameObject[transform.childCount];
				int i = 0;
				
				foreach (GameObject _seed in seeds)
				{
					_cornFlower[i] = Instantiate(Resources.Load("GameObjects/LEVEL_2/corn-flower"), transform.GetChild(i).position + new Vector3(0, -0.38f, 0), Quaternion.identity) as GameObject;
					_cornFlower[i].transform.Rotate(new Vector3(0, Random.Range(0f, 250f), 0));
					// The name "corn flower i" is what S12CornFlowersBehaviour looks up later.
					_cornFlower[i].name = "corn flower "+i;
					AnimationManager.SetAnimationToEndFrame(_cornFlower[i].transform.GetChild(0).gameObject, cornFlowerBloomAnimation);
					_seed.GetComponent<MeshRenderer>().enabled = false;

					i++;
				}

				Destroy(gameObject);
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public override void Behave ()
	{
		if (behaveIsDone && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CORN_SEEDS_FALLEN) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONR_FLOWER_BLOOMED) == false)
		{
			behaveIsDone = false;
			StartCoroutine(CornFlowerBloomBehaviour());
		}
	}

	private IEnumerator CornFlowerBloomBehaviour ()
	{
		WELVEREX_MusicManager.PlayBackgroundMusic(MUSIC_CLIP.CHAPTER2_5A, 0.3f);

		GameObject[] _cornFlower = new GameObject[seeds.Length];
		int i = 0;
			
		foreach (GameObject _seed in seeds)
		{
			// Each flower is placed 0.38 units below its seed and given a random yaw between 0 and
			// 250 degrees.
			_cornFlower[i] = Instantiate(Resources.Load("GameObjects/LEVEL_2/corn-flower"), _seed.transform.position + new Vector3(0, -0.38f, 0), Quaternion.identity) as GameObject;
			_cornFlower[i].transform.Rotate(new Vector3(0, Random.Range(0f, 250f), 0));
			_cornFlower[i].name = "corn flower "+i;
			AnimationManager.PlayAnimation(_cornFlower[i].transform.GetChild(0).gameObject, cornFlowerBloomAnimation);
			_seed.GetComponent<MeshRenderer>().enabled = false;

			i++;
			// Flowers appear 0.05 seconds apart; with 9 seeds, the last one spawns 0.4 seconds
			// after the first.
			yield return new WaitForSeconds(0.05f);
		}

		// The flag is set only after every flower has spawned, then saved at once so that Init can
		// rebuild the flowers.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CONR_FLOWER_BLOOMED);
		IOManager.SaveGame();
		Destroy(gameObject, 1);
	}
}
