/*
 * With fileName "AUTO_PLAYER" it starts auto play; with any other name it restores level from
 * "Debug/" plus that name and loads the returned scene. behaveIsDone is never reset here, so the
 * button acts once.
 */
using UnityEngine;

public class GoToButtonBehaviour : InteractiveObjectBehaviour
{
	public string fileName;

    public LEVEL level;

	private SCENE scene;

	private bool behaveIsDone = true;

	public override void Behave()
	{
		if(behaveIsDone)
		{
			behaveIsDone = false;
			if(fileName == "AUTO_PLAYER")
			{
				GameObject.Find("_AUTO PLAYER").GetComponent<AldeMex.AutoPlayer>().EnterAutoPlay();
			}
			else
			{
				Engine.SetTouchEnabled(false);

		        scene = RestoreGameFromFile.RestoreGame(level, "Debug/"+ fileName);
		        Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, true);	
			}
		}
	}
}
