/*
 * Loads the named scene additively and asynchronously as soon as this object awakes, keeping the
 * current scene loaded alongside it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SmokestackExtAdditiveLoader : MonoBehaviour
{
	const string levelName = "13.1 - Smokestack Ext";

	void Awake()
	{
		StartCoroutine( LoadAdditiveScene() );
	}
	
	IEnumerator LoadAdditiveScene()
	{
		AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
		// Yielding the AsyncOperation suspends the coroutine until loading completes; nothing runs
		// after it.
		yield return async;
	}
}
