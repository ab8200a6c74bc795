using Brisatec.Inputs;
using UnityEngine;

public class AchievementsMenuManager: MonoBehaviour	
{
	// ----------------- F I E L D S -------------------
	private bool m_behaveIsDone = true;

	// ------------- M O N O  M E T H O D S ------------
	void Awake()
	{
		InputManager.OnCloseMenu += exitAchievementsMenu;
	}

	void OnDestroy()
	{
		InputManager.OnCloseMenu -= exitAchievementsMenu;
	}

	// ---------------------------------------------------
	// ------------- F U N C T I ON S -------------------
	// ---------------------------------------------------

	private void exitAchievementsMenu()
	{
		if(m_behaveIsDone)
		{
			m_behaveIsDone = false;
			WELVEREX_MusicManager.StopAllMusic(3.0f);
			Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, false);
		}
	} 
}
