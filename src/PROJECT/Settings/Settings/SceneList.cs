/*
 * Editor-creatable asset that stores a serialized list of SCENE values.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Brisatec/Settings/Scene List")]
public class SceneList : ScriptableObject
{
	/// <summary>
	/// Still serialized, but hidden from the default Inspector.
	/// </summary>
	[HideInInspector]
	public List<SCENE> sceneList;
}
