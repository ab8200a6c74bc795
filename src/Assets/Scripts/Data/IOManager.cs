/*
 * Reads and writes save data as plain text files in a "Settings" folder under Unity's persistent
 * data path. Each line is a KEY#value pair. The settings file is named "sgf" and each level file
 * is "sgf" followed by the level number. SaveGame gathers state from the engine, the inventory and
 * analytics through SaveData. RestoreSettings parses the settings file into a dictionary, while
 * the RestoreGame methods hand back raw lines for the caller to interpret.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public static class IOManager {

    const string saveGameFile = "sgf" ;
    const string saveGamePath = "Settings" ;

	/// <summary>
	/// Cached folder path; empty means GetPath has not run yet. SaveGame reads this field directly,
	/// so it is only valid after a GetPath call.
	/// </summary>
	private static string path = string.Empty ;
	
	/// <summary>
	/// Builds the folder path once and returns the cached string on later calls.
	/// </summary>
	public static string GetPath () {
		
		if ( path != string.Empty ) return path ;
		
		path = Application.persistentDataPath ;
		
		path = Path.Combine( path , saveGamePath ) ;
		
		return path ;
		
	}
	
	/// <summary>
	/// Deletes sgf0 through sgfN where N is LevelsCount, inclusive, so with 3 levels it removes
	/// four files. The settings file "sgf" has no number and is left in place.
	/// </summary>
	public static void DeleteSaveGameFiles () {

		for ( int i = 0 ; i <= LevelManager.LevelsCount ; i ++ ) {
			
			string data = GetPath () ;

			data = Path.Combine( data , saveGameFile+i ) ;
			
			Debug.Log ( "Try to delete file : " + data ) ;
			
			if ( File.Exists ( data ) ) {
				
				File.Delete ( data ) ;
				Debug.Log ( "File deleted" ) ;
				
			}
			
		}

		return ;

	}

	public static void DeleteSaveGameFile ( int levelIndex ) {

		string data = GetPath () ;

		data = Path.Combine( data , saveGameFile+levelIndex.ToString() ) ;

		if ( File.Exists ( data ) ) {

			File.Delete ( data ) ;

		}

	}

	public static void SaveGame () {

		SaveGame ( LevelManager.CurrentLevel , Engine.GetSceneManager ().GetCurrentScene () ) ;
		return;
		
	}

	public static void SaveGame ( LEVEL level) {

		SaveGame ( level , Engine.GetSceneManager ().GetCurrentScene () ) ;

		return;

	}

	/// <summary>
	/// SETTINGS goes to "sgf" and any other level to "sgf" plus its enum value, so a level with
	/// value 2 writes "sgf2". GetPath must run first, because the directory check below uses the
	/// cached path field.
	/// </summary>
	public static void SaveGame ( LEVEL level , SCENE scene ) {
		
		string data = GetPath () ;

		if ( level == LEVEL.SETTINGS ) 
			data = Path.Combine( data, saveGameFile ) ;
		else
			data = Path.Combine( data, saveGameFile+(int)level) ;

		if (!Directory.Exists(path)) {
			Directory.CreateDirectory(path);
		}
		
		if (!File.Exists(data)) {

			TextWriter tw = File.CreateText( data ) ;
			SaveData ( tw , level , scene ) ;
			tw.Close () ;

		} else {

			// The existing file is emptied first, and the StreamWriter then writes over it, so no
			// old lines survive past the new content.
			File.WriteAllText( data , string.Empty ) ;
			TextWriter tw = new StreamWriter( data ) ;
			SaveData ( tw , level , scene ) ;
			tw.Close () ;

		}
		
		return ;

	}

	/// <summary>
	/// SETTINGS writes global options plus one status line for each level from 0 to LevelsCount,
	/// then returns early. Any other level writes a scene snapshot instead.
	/// </summary>
	private static bool SaveData ( TextWriter tw , LEVEL level , SCENE scene ) {

		if ( level == LEVEL.SETTINGS ) {

			tw.WriteLine ( "VERSION#" + Engine.VERSION ) ;
			tw.WriteLine ( "LANGUAGE#" + Language.GetLanguage().ToString() ) ;
			tw.WriteLine ( "LEVEL#" + ((int)LevelManager.CurrentLevel).ToString() ) ;
			
			for ( int i = 0 ; i <= LevelManager.LevelsCount ; i ++ ) {
				tw.WriteLine ( "" + ((LEVEL)i).ToString() + "#" + LevelManager.GetLevelStatus ( (LEVEL)i ).ToString() ) ;
			}

			tw.WriteLine ( "QUALITY#" + QualitySettings.GetQualityLevel().ToString() ) ;
			tw.WriteLine ( "ANTIALIASING#" + QualitySettings.antiAliasing.ToString() ) ;
			tw.WriteLine ( "INVERT_LOOK_AXIS#" + Engine.GetInvertLookAxis().ToString() ) ;
			tw.WriteLine ( "MUTE_MUSIC#false" ) ;

			tw.WriteLine ( "TUTORIAL#" + Engine.IsTutorialEnabled().ToString() ) ;
		tw.WriteLine ( "TAP_INDICATOR#" + Engine.IsTapIndicatorEnabled().ToString() ) ;

		
		tw.WriteLine ( "DEBUGGING_MODE#" + Engine.IsDebuggingMode().ToString() ) ;

		tw.WriteLine ( "GA_LAST_CHAPTER_SUBMITTED#" + WELVEREX_GameAnalytics.lastChapterSubmitted.ToString() ) ;

			return true ;

		}

		tw.WriteLine ( "SCENE#" + scene ) ;

		tw.WriteLine ( "LOCATION#" + Engine.GetSceneManager().GetCurrentLocation() ) ;

		// The inventory count and names come from the permanent snapshot list, so items added
		// after the last RenderPermanentList call are not saved.
		for ( int i = 0 ; i < WELVEREX_Inventory.GetItemsCount () ; i ++ ) {
			tw.WriteLine ( "INV#" + WELVEREX_Inventory.GetItemNameAtIndex ( i ) ) ;
		}
		
		for ( int i = 0 ; i < Engine.GetGameObjectsState().GetArrayListSize() ; i ++ ) {
			tw.WriteLine ( "STATE#" + Engine.GetGameObjectsState().GetArrayListsItemToString ( i ) ) ;
		}

		for ( int i = 0 ; i < Engine.GetTaskManager().GetArrayListSize() ; i ++ ) {
			tw.WriteLine ( "TASK#" + Engine.GetTaskManager().GetArrayListsItemToString ( i ) ) ;
		}

		for ( int i = 0 ; i < Engine.GetTaskManager().GetCompletedArrayListSize() ; i ++ ) {
			tw.WriteLine ( "COMPLETED_TASK#" + Engine.GetTaskManager().GetCompletedArrayListsItemToString ( i ) ) ;
		}

		tw.WriteLine ( "GA_DURATION#" + WELVEREX_GameAnalytics.AddGameplayDuration().ToString() ) ;
		tw.WriteLine ( "GA_ASK_HINT#" + WELVEREX_GameAnalytics.askHintsPerChapter.ToString() ) ;
		tw.WriteLine ( "GA_BLOCKED_HINT#" + WELVEREX_GameAnalytics.blockedHintsPerChapter.ToString() ) ;

		return true ;
		
	}

	// RESTORE
	
	public static bool RestoreFileExists() {
		
		string data = GetPath () ;
		
		data = Path.Combine( data , saveGameFile+"0" ) ;
		
		if ( File.Exists ( data ) ) {

			return true ;	
			
		}
		
		return false ;
		
	}
	
	/// <summary>
	/// Returns null when the settings file is absent. Each line is split on '#', so "LEVEL#3"
	/// stores key "LEVEL" with value "3". Fields after a second '#' are dropped, and a repeated key
	/// makes Dictionary.Add throw.
	/// </summary>
	public static Dictionary<string,string> RestoreSettings () {

		string filename = Path.Combine( GetPath() , saveGameFile ) ;
		
		if ( !File.Exists ( filename ) ) {

			return null ;

		} 
		
		Dictionary<string,string> fileData = new Dictionary<string, string>() ;
		fileData.Clear() ;
		
		string dataLine ;
		
		string[] data = new string[2] ;
		
		TextReader tr = new StreamReader(filename) ;
		
		while ( ( dataLine = tr.ReadLine () ) != null ) {
			
			data = dataLine.Split('#') ;
			fileData.Add(data[0],data[1]) ;
		} 

		tr.Close () ;
		
		return fileData ;

	}

	public static ArrayList RestoreGame( LEVEL level ) {

		return RestoreGame ( saveGameFile+(int)level ) ;

	}


	/// <summary>
	/// Loads a bundled text asset from Resources under "SaveFiles/" rather than from disk. Lines
	/// are returned unparsed, or null if the asset is missing.
	/// </summary>
	public static ArrayList RestoreGameSnapshot( string filename ) {
		
		filename = "SaveFiles/" +filename;
		
		TextAsset csvFile = null ;
		
		csvFile = (TextAsset) Resources.Load ( filename , typeof ( TextAsset ) ) ;
		
		if ( csvFile == null ) {

			Debug.LogError ( "File " + filename + "not found." ) ;

			return null ;

		}
		ArrayList fileData = new ArrayList () ;
		
		string data ;
		
		StringReader stringReader1 ;
		stringReader1 = new StringReader ( csvFile.text ) ;
		
		if ( stringReader1 != null ) {
			
			while ( ( data = stringReader1.ReadLine () ) != null ) {
				
				fileData.Add ( data ) ;
			}
			
			stringReader1.Close () ;
			return fileData ;
			
		} else {
			return null ;
		}
	}

	/// <summary>
	/// Returns every line of the named file in the settings folder, unparsed, or null with a
	/// warning if the file does not exist.
	/// </summary>
	public static ArrayList RestoreGame( string fileName ) {

		string data = GetPath () ;
		
		data = Path.Combine( data , fileName ) ;

		if ( !File.Exists ( data ) ) {
			Debug.LogWarning ( "File " + data + "not found." ) ;
			return null ;
		}

		ArrayList fileData = new ArrayList () ;
		
		string dataLine ;
	
		TextReader tr = new StreamReader(data) ;
		
		while ( ( dataLine = tr.ReadLine () ) != null ) {

			 fileData.Add ( dataLine ) ;

		} 
		
		tr.Close () ;

		return fileData ;
	}

}
