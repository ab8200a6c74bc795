/*
 * Keeps level progress and per-level resource data in static state: an integer status per LEVEL
 * (LockAllLevels writes 0, the unlock methods write 1), the current level, and a map from resource
 * entries to SCENE. The static constructor creates both dictionaries before any member is used, so
 * status calls work without a prior Init. LoadLevelsResources builds its asset path from
 * CurrentLevel, so the level must be set first. GetScenesResources then scans what that load
 * produced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public static class LevelManager {

	/// <summary>
	/// Readonly, so it is assigned only in the static constructor.
	/// </summary>
	private	static readonly int						levelsCount ;
	
	private static LEVEL 							currentLevel ;	//!< Current in game level

	/// <summary>
	/// Keys are string arrays, which compare by reference, so a lookup with a new array never
	/// matches; GetScenesResources therefore scans the values instead.
	/// </summary>
	private static Dictionary<string[],SCENE>		resourceSceneDictionary ; //!< Temporary dictionary to parse all scene's resource

	private static Dictionary<LEVEL,int>			levelStatusDictionary ;	//!< Store level status as locked or unlocked
	
#region PUBLIC STATIC METHODS
	
	//! Parse level string (old levels)
	public static CHAPTER ChapterParseLevel ( LEVEL _level ) {
		
		// The cast keeps the numeric value, so a level maps to the CHAPTER member with the same
		// integer, and nothing checks that such a member exists.
		return (CHAPTER)_level;

	}

	
#endregion
	
#region PUBLIC STATIC ATTRIBUTE
	
	//! Return level count
	public static int LevelsCount {
		get {
			return levelsCount;
		}
	}
	
	
#endregion

#region PUBLIC STATIC METHODS

	//! Init !
	public static void Init () {

		LockAllLevels();

	}

	//! Get level status
	public static int GetLevelStatus ( LEVEL level ) {

		// A level that was never set reads as 0, the same value LockAllLevels writes.
		if ( levelStatusDictionary.ContainsKey ( level ) ) {
			return levelStatusDictionary [ level ] ;
		}

		return 0 ;

	}

	//! Lock all levels
	public static void LockAllLevels () {
		// Each call overwrites any earlier unlock and leaves an entry for every listed level.
		SetLevelStatus ( LEVEL.INTRO , 0 ) ;
		SetLevelStatus ( LEVEL.LEVEL_1 , 0 ) ;
		SetLevelStatus ( LEVEL.LEVEL_2 , 0 ) ;
		SetLevelStatus ( LEVEL.LEVEL_3 , 0 ) ;
		SetLevelStatus ( LEVEL.LEVEL_4 , 0 ) ;
		SetLevelStatus ( LEVEL.LEVEL_5 , 0 ) ;
		SetLevelStatus ( LEVEL.LEVEL_6 , 0 ) ;

		SetLevelStatus ( LEVEL.LEVEL_7 , 0 ) ;
	}

	//! Unlock specific level
	public static void UnlockLevel ( LEVEL _level ) {

		Debug.Log ( "Unlock LEVEL : " + _level.ToString () ) ;
		SetLevelStatus ( _level , 1 ) ;

	}

	//! Unlock current level
	public static void UnlockCurrentLevel () {
	
		Debug.Log ( "Unlock LEVEL : " + currentLevel.ToString () ) ;
		SetLevelStatus ( currentLevel , 1 ) ;

	}

	//! Set level status
	public static void SetLevelStatus ( LEVEL level , int status ) {

		// Works as an upsert, so setting a level twice keeps only the last status.
		if ( levelStatusDictionary.ContainsKey ( level ) ) {
			levelStatusDictionary [ level ] = status ;
		} else {
			levelStatusDictionary.Add ( level , status ) ;
		}

	}

#endregion

#region PUBLIC STATIC ATTRIBUTE

	//! Set and get current level
	public static LEVEL CurrentLevel {
		get {
			return currentLevel;
		}
		set {

			currentLevel = value ;

		}
	}

	//! Return the list of resources for a scene
	public static ArrayList GetScenesResources ( SCENE scene ) {
		
		// Each element is one string[] key, so callers must cast elements back to string[].
		ArrayList resources = new ArrayList () ;
		
		foreach ( KeyValuePair<string[],SCENE> pair in resourceSceneDictionary ) {

			if ( pair.Value == scene ) {

				resources.Add ( pair .Key ) ;

			}
			
		}
		
		return resources ;
		
	}

	//! Load all resources within levels
	public static void LoadLevelsResources () {

		resourceSceneDictionary.Clear () ;

		StringReader textReader1 = null ;

		// For example, a current level of LEVEL_2 loads "GameObjects/LEVEL_2/RESOURCES_LIST" from
		// a Resources folder.
		string filename = "GameObjects/" + currentLevel.ToString() + "/" + "RESOURCES_LIST" ;

		TextAsset csvFile = null ;

		csvFile =(TextAsset) Resources.Load ( filename , typeof ( TextAsset ) ) ;

		// The dictionary was already cleared, so a missing asset leaves it empty rather than
		// stale.
		if ( csvFile == null ) return ;

		string data ;
		string[] fileData = new string[2] ;

		textReader1 = new StringReader ( csvFile.text ) ;
		
		if ( textReader1 != null ) {

			while ( ( data = textReader1.ReadLine () ) != null ) {

				// Skips empty lines and lines that start with "/".
				if ( data.Length > 0 && data.Substring ( 0 , 1 ) != "/" ) {
					
					// A line "S#a#b" becomes key {"a","b"} mapped to the SCENE parsed from "S";
					// fewer than three fields throws, fields past the third are ignored, and
					// Enum.Parse throws on an unknown name.
					fileData = data.Split ('#') ;
					
					string[] fileKey = new string[2] {
						fileData[1] ,
						fileData[2]
					};
					
					resourceSceneDictionary.Add (	
						fileKey ,
						(SCENE)System.Enum.Parse ( typeof ( SCENE ) , fileData[0] )
					) ;
				}

			}

			textReader1.Close () ;

		}

	}

#endregion

	/// <summary>
	/// Runs once, before the first access to any static member.
	/// </summary>
	static LevelManager () {
		levelsCount = 7 ;
		resourceSceneDictionary = new Dictionary<string[], SCENE> () ;
		levelStatusDictionary = new Dictionary<LEVEL, int> () ;
	}

}
