/*
 * Spawns falling stones at random points above the scene. A timer counts up to a random threshold
 * between minDuration and maxDuration. At each threshold one smokeAsh copy is made at a position
 * read from generatorIndexList, and a new threshold is drawn. The list holds indices into
 * generatorTransform, and _index walks through it.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Behaviours/S26-Snow Mountain/S26SmokeAshGeneratorBehaviour")]
public class S26SmokeAshGeneratorBehaviour : MonoBehaviour
{
	public Transform smokeAsh;
	public Transform [] generatorTransform;

	public float minDuration = 5f;
	public float maxDuration = 10f;

	private List<int> generatorIndexList;
	private float generatorTimer;
	private float nextTimeGenerate;

	int _index = -1;
	
	void Start()
	{
		generatorIndexList = new List<int>();
		FillGeneratorIndexList();

		// Random.Range with floats includes both ends, so the first spawn comes between 5 and 10 s
		// with the default values.
		nextTimeGenerate = Random.Range(minDuration,maxDuration);
		generatorTimer = 0;

	}

	void Update()
	{
		generatorTimer += Time.deltaTime;
		if(generatorTimer > nextTimeGenerate)
		{
			// The integer Random.Range excludes its upper bound, so the index added runs from 0 to
			// generatorTransform.Length - 1.
			generatorIndexList.Add(Random.Range(0,generatorTransform.Length));
			GenerateSmokeAsh();
			nextTimeGenerate = Random.Range(minDuration,maxDuration);
			generatorTimer = 0;
		}
	}

	private Vector3 GetNextPosition()
	{
		if(_index > generatorIndexList.Count)
		{
			 FillGeneratorIndexList();
		}
		
		_index++;
		return generatorTransform[generatorIndexList[_index]].position;
	}

	private void FillGeneratorIndexList()
	{
		int count = 0;
		// Adds half as many distinct indices as there are generator points, using integer
		// division. For example, with 6 points it adds 3, and each must not already be in the
		// list.
		while(count < generatorTransform.Length / 2)
		{
			int index = Random.Range(0,generatorTransform.Length);
			if(!generatorIndexList.Contains(index))
			{
				generatorIndexList.Add(index);
				count++;
			}
		}
		_index = -1;
	}

	private void GenerateSmokeAsh()
	{
		Instantiate(smokeAsh,GetNextPosition(),Quaternion.identity);
	}
}
