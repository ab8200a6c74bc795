/*
 * Opens the achievements menu on its own camera, creates one prefab per achievement in a vertical
 * column under the parent and sets the scroll's lower limit from the count.
 */
using UnityEngine;

public class AchievementMenu : InteractiveObjectBehaviour
{
	public Camera menuCamera;
	public GameObject achievementPrefab;
	public Transform achievementParent;

	public Vector3 initPosition;
	
	public float yDistance = 3;

	public CreditsScroll creditsScroll;
	GameObject achievementObject;

	public override void Behave()
	{
		menuCamera.enabled = true;
		Engine.GetPlayerCamera().enabled = false;
		Engine.SetActiveCamera(menuCamera);

		int i = 0;
		foreach( var achievement in WELVEREX_AchievementManager.GetAchievements())
		{
			CreateAchievement(achievement, i);
			i++;
		}
		// Up to six entries fit without scrolling. Above five, the bottom limit is top + (i - 6) *
		// 3.25, so 8 entries give top + 6.5 and 6 entries give top, the same as five or fewer.
		if(i > 5)
		{
			creditsScroll.BOTTOM_POSITION_Y = creditsScroll.TOP_POSITION_Y + ( i - 6) * 3.25f;
		}
		else
		{
			creditsScroll.BOTTOM_POSITION_Y = creditsScroll.TOP_POSITION_Y;
		}

		Engine.SetTouchEnabled(true);
	}
	
	void CreateAchievement(WELVEREX_Achievement achievemnt, int index)
	{
		// Each entry sits yDistance lower than the one before it; index 2 with yDistance 3 is
		// placed 6 units below initPosition.
		achievementObject = GameObject.Instantiate(achievementPrefab,
		        	                               initPosition + Vector3.down * index * yDistance, 
		        	                               Quaternion.identity) as GameObject;
		
		if (achievementObject == null)
		{
			Debug.Log("Null Achievement Object");
			return;
		}
		
		achievementObject.transform.parent = achievementParent;
		achievementObject.GetComponent<AchievementBehaviour>().Init(achievemnt);
	}
}
