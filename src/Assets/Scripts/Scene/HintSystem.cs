/*
 * Picks the next hint for a scene from a list of flag targets loaded from a Resources text file.
 * Hint walks the list in order and reports the first flag whose current state in the engine still
 * differs from its target.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public static class HintSystem
{
	private static ArrayList hintArrayList = new ArrayList () ;
	private static int hintIndex = 0 ;
	private static Dictionary<FLAG_STATE_ID,bool> hintDictionary = new Dictionary<FLAG_STATE_ID, bool>() ;
	private static string filename ;
	private static string hintString ;

	////////////////////////////////////////////////////////////////////////////
	
	#region PUBLIC METHODS
	
	public static void Init ( LEVEL level , SCENE scene ) {

		hintArrayList.Clear () ;
		hintDictionary.Clear () ;
		LoadHintArray ( level , scene ) ;

		hintIndex = 0 ;
		
	}

	private static void LoadHintArray ( LEVEL level , SCENE scene ) {

		// For level 2 and a scene named X, this loads "Dictionary/Hints/LEVEL_2/X". A missing file
		// leaves the list empty, so Hint returns the generic key.
		filename = "Dictionary/Hints/" + "LEVEL_" + (int)level + "/" + scene.ToString() ;

		TextAsset csvFile = null ;
		
		csvFile = (TextAsset) Resources.Load ( filename , typeof ( TextAsset ) ) ;

		if ( csvFile == null ) return ;
		
		string data ;

		StringReader textReader1 = null ;
		
		textReader1 = new StringReader ( csvFile.text ) ;

		if ( textReader1 != null ) {

			while ( ( data = textReader1.ReadLine () ) != null ) {
				
				data = data.Trim () ;
				if ( data == string.Empty ) continue ;
				if ( data.Substring ( 0 , 1 ) == "/" ) continue ;

				string tmp = data ;

				bool boolflag = true ;
				
				// A leading "!" sets the target to false, so "!DOOR" becomes flag DOOR with target
				// false. Names must match FLAG_STATE_ID or Enum.Parse throws, and a repeated flag
				// makes Dictionary.Add throw.
				if ( tmp.Substring ( 0 , 1 ) == "!" ) {
					boolflag = false ;
					tmp = tmp.Substring ( 1 , tmp.Length - 1 ) ;
				}
				
				FLAG_STATE_ID hint = (FLAG_STATE_ID)System.Enum.Parse ( typeof ( FLAG_STATE_ID ) , tmp ) ;
				
				hintArrayList.Add ( hint ) ;
				hintDictionary.Add ( hint , boolflag ) ;

			}

			textReader1.Close () ;

		}

	}

	/// <summary>
	/// With targets [A, !B], A already true and B still true, the scan stops at B and returns "!B".
	/// After a scan reaches the end, hintIndex stays equal to Count, so later calls return the
	/// generic key until Init resets it.
	/// </summary>
	public static string Hint () {

		if ( hintArrayList.Count == 0 || hintIndex >= hintArrayList.Count ) return "HINT_GENERIC_OTHER_SCENE" ;

		hintIndex = 0 ;

		while ( Engine.GetGameObjectsState().GetState( (FLAG_STATE_ID)hintArrayList[hintIndex] ) == hintDictionary[(FLAG_STATE_ID)hintArrayList[hintIndex]] ) {
			
			hintIndex ++ ;
			
			if ( hintIndex == hintArrayList.Count ) {
				return "HINT_GENERIC_OTHER_SCENE" ;
			}

		}

		hintString = "" ;

		if ( hintDictionary[(FLAG_STATE_ID)hintArrayList[hintIndex]] == false ) 
			hintString = "!" ;
		
		hintString += ((FLAG_STATE_ID)hintArrayList[hintIndex]).ToString() ;

		return hintString ;

	}
	
	#endregion
}
