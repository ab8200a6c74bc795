/*
 * Loads the mine scene additively when this object wakes and starts unloading it when this object
 * is destroyed, so the extra scene stays loaded only while this loader exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Desert2AdditiveLoader : MonoBehaviour
{
	const string levelName = "16.1 - Desert - Mine";
	
	private void Awake ()
	{
		StartCoroutine (LoadDesertPart2 ());
	}

	private void OnDestroy ()
	{		
		UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(levelName);
	}

	private IEnumerator LoadDesertPart2 ()
	{
		var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);

		yield return async;
	}
}
