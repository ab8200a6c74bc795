/*
 * Loads translated text from "#"-separated text assets into two tiers, a global table and a
 * per-scene table, each holding text, an optional size factor and a dialogue type under the same
 * key. Init must run first because it creates every table; SetLanguage then picks the folder used
 * by LoadGlobalDictionary and LoadSceneDictionary. T, S and DialogueType look up the scene tier
 * before the global one and fall back to fixed defaults. The extension methods let a key string
 * call T or S directly.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System;
using System.Globalization;

using UnityEngine;

public static class LanguageExtensions {
	/// <summary>
	/// Forwards to Language.T, so it returns null until Init has created the tables.
	/// </summary>
	public static string T(this string messageId) {
		return Language.T(messageId);
	}
	
	public static float S(this string messageId) {
		return Language.S(messageId);
	}
}

public class Language {
	
	public enum ParseStringParameter
	{
		ParseBreakLineAsBreakLine,
		ParseBreakLineAsSpace,
	}
	/// <summary>
	/// Replaced by Init; it affects only strings parsed after it is set.
	/// </summary>
	private static ParseStringParameter m_ParseStringParameter = ParseStringParameter.ParseBreakLineAsSpace;
	
	private static LANGUAGE currentLanguage ;
	
	/// <summary>
	/// Replaced by each LoadSceneDictionary call, so only the last loaded scene's keys shadow the
	/// global ones.
	/// </summary>
	private static Dictionary<string,string> sceneDictionary ;
	private static Dictionary<string,float> sceneSizeDictionary ;
	private static Dictionary<string,DIALOGUE_TYPE> sceneDialogueTypeDictionary ;
	
	private static Dictionary<string,string> globalDictionary ;
	private static Dictionary<string,float> globalSizeDictionary ;
	private static Dictionary<string,DIALOGUE_TYPE> globalDialogueTypeDictionary ;
	
	/// <summary>
	/// A single buffer shared by all ParseString calls; each call clears it and converts it to a
	/// string before returning.
	/// </summary>
	private static StringBuilder dataStringBuilder ;
	
	/// <summary>
	/// Raised after every global load, including when the asset is missing and the tables are left
	/// empty.
	/// </summary>
	public static event Action onGlobalDictionayLoaded;
	/////////////////////////////////////////////////////////////////////////////////////////
	// INIT 
	public static void Init(ParseStringParameter parseStringParameter = ParseStringParameter.ParseBreakLineAsSpace) {
		// A second Init call discards any text that was already loaded.
		sceneDictionary = new Dictionary<string, string>() ;
		sceneSizeDictionary = new Dictionary<string, float>() ;
		sceneDialogueTypeDictionary = new Dictionary<string, DIALOGUE_TYPE>() ;
		
		globalDictionary = new Dictionary<string, string>() ;
		globalSizeDictionary = new Dictionary<string, float>() ;
		globalDialogueTypeDictionary = new Dictionary<string, DIALOGUE_TYPE>() ;
		
		dataStringBuilder = new StringBuilder () ;
		
		m_ParseStringParameter = parseStringParameter;
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// SET CURRENT LANGUAGE
	public static void SetLanguage ( LANGUAGE _currentLanguage ) {
		
		currentLanguage = _currentLanguage ;
		
	}
	
	//! Return current language
	public static LANGUAGE GetLanguage () {
		
		return currentLanguage ;
		
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// LOAD monologue DICTIONARY
	public static void LoadSceneDictionary ( SCENE scene ) {

		StringBuilder languageDictionaryName = new StringBuilder();
		// Builds "Dictionary/<language>/<scene>" from the enum names.
		languageDictionaryName.Append("Dictionary/").Append(currentLanguage.ToString()).Append("/").Append(scene.ToString());
		LoadDictionary ( languageDictionaryName.ToString(), sceneDictionary, sceneSizeDictionary, sceneDialogueTypeDictionary, m_ParseStringParameter);
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// LOAD GLOBAL DICTIONARY
	public static void LoadGlobalDictionary () {
		
		StringBuilder languageDictionaryName = new StringBuilder();
		languageDictionaryName.Append("Dictionary/").Append(currentLanguage.ToString()).Append("/GLOBAL");
		LoadDictionary ( languageDictionaryName.ToString() , globalDictionary , globalSizeDictionary , globalDialogueTypeDictionary , m_ParseStringParameter) ;
		if(onGlobalDictionayLoaded != null)
		{
			onGlobalDictionayLoaded();
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// LOAD DICTIONARY
	private static void LoadDictionary ( string filename , Dictionary<string,string> _dictionary , Dictionary<string,float> _sizeDictionary , Dictionary<string,DIALOGUE_TYPE> _dialogueTypeDictionary , ParseStringParameter parseStringParameter ) {
		
		// The tables are cleared first, so a missing asset leaves them empty rather than holding
		// the previous language or scene.
		_dictionary.Clear () ;
		_sizeDictionary.Clear () ;
		_dialogueTypeDictionary.Clear () ;
		
		TextAsset csvFile = null ;
		
		csvFile = (TextAsset) Resources.Load ( filename , typeof ( TextAsset ) ) ;

		if ( csvFile == null ) {
			return ;
		}

		
		string data ;
		
		StringReader textReader1 = null ;
		textReader1 = new StringReader ( csvFile.text ) ;

		if ( textReader1 != null ) {
			
			while ( ( data = textReader1.ReadLine () ) != null ) {
				
				// Trimming first lets indented lines and whitespace-only lines be handled like
				// normal and blank lines; "/"-prefixed lines are treated as comments.
				data = data.Trim () ;
				if ( data == string.Empty ) continue ;
				if ( data.Substring ( 0 , 1 ) == "/" ) continue ;
				
				// Two formats are read here: "E#key#text[#size]" yields EXAMINE and
				// "key#text[#size]" yields CONVERSATION. A size is read only at that exact field
				// count, and a missing text field throws.
				string[] fileData = data.Split ('#') ;
				
				//! Parse the string for specific break lines and tabulations and end of sentence signs
				if(fileData[0].Trim() == "E")
				{	
					// The first occurrence of a key wins; later duplicates are logged and skipped.
					if(_dictionary.ContainsKey(fileData[1]))
					{
						Debug.LogError("Duplicate Language Dictionary Key :: " + fileData[1].ToString());
						continue ;
					}
					_dictionary.Add ( fileData[1] , ParseString( fileData[2], parseStringParameter ) ) ;
					_dialogueTypeDictionary.Add ( fileData[1] , DIALOGUE_TYPE.EXAMINE ) ;
					if ( fileData.Length == 4 ) {
						// The invariant culture makes "1.5" parse with a dot on any device locale.
						_sizeDictionary.Add ( fileData[1] , float.Parse ( fileData[3] , CultureInfo.InvariantCulture ) ) ;
					}
				} else {
					if(_dictionary.ContainsKey(fileData[0]))
					{
						Debug.LogError("Duplicate Language Dictionary Key :: " + fileData[0].ToString());
						continue ;
					}
					_dictionary.Add ( fileData[0] , ParseString( fileData[1], parseStringParameter ) ) ;
					_dialogueTypeDictionary.Add ( fileData[0] , DIALOGUE_TYPE.CONVERSATION ) ;
					if ( fileData.Length == 3 ) {
						_sizeDictionary.Add ( fileData[0] , float.Parse ( fileData[2] , CultureInfo.InvariantCulture ) ) ;
					}
				} 
			}
			textReader1.Close () ;
		}
	}
	
	
	private static string ParseString ( string data , ParseStringParameter param)
	{
		// Clears the buffer left over from the previous call.
		dataStringBuilder.Remove(0, dataStringBuilder.Length);
		dataStringBuilder.Append(data);
		// The two-character text \n becomes a real newline whatever the parameter is.
		dataStringBuilder.Replace( "\\n" , "\n" );
		
		
		switch (param)
		{
		case ParseStringParameter.ParseBreakLineAsBreakLine:
			// For example, "A--B" becomes "A\nB" here and "A B" in the space mode.
			dataStringBuilder.Replace( "[line]" , "\n" );
			dataStringBuilder.Replace( "--" , "\n" );
			break;
			
		case ParseStringParameter.ParseBreakLineAsSpace:
			dataStringBuilder.Replace( "[line]" , " " );
			dataStringBuilder.Replace( "--" , " " );
			break;
		}
		
		return dataStringBuilder.ToString();
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// TRANSLATE SCENE FIRST
	public static string T ( string _string ) {
		
		// Returns null if Init was never called.
		if ( sceneDictionary == null || globalDictionary == null ) return null ;

		if ( sceneDictionary.ContainsKey ( _string ) ) return sceneDictionary [ _string ] ;
		if ( globalDictionary.ContainsKey ( _string ) ) return globalDictionary [ _string ] ;
		
		// A missing key produces a visible marker string rather than null, so gaps show up in the
		// UI.
		return "$key_not_found$ :: " + _string ;
		
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// SIZE PARAMETER
	public static float S ( string _string ) {
		
		if ( sceneSizeDictionary.ContainsKey ( _string ) ) return sceneSizeDictionary [ _string ] ;
		if ( globalSizeDictionary.ContainsKey ( _string ) ) return globalSizeDictionary [ _string ] ;

		// 1.0 is returned when neither tier has a size column for the key.
		return 1.0f ;
		
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// DIALOG TYPE PARAMETER
	public static DIALOGUE_TYPE DialogueType( string _string ) {

		if ( sceneDialogueTypeDictionary.ContainsKey ( _string ) ) return sceneDialogueTypeDictionary [ _string ] ;
		if ( globalDialogueTypeDictionary.ContainsKey ( _string ) ) return globalDialogueTypeDictionary [ _string ] ;

		// Unknown keys default to CONVERSATION, the same type given to lines without the E prefix.
		return DIALOGUE_TYPE.CONVERSATION ;
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	
	public static bool ContainsKey( string key)
	{
		// Like T, this checks the scene tier before the global tier, but it has no null guard for
		// calls made before Init.
		if ( sceneDictionary.ContainsKey ( key ) ) return true ;
		if ( globalDictionary.ContainsKey ( key ) ) return true ;
		return false;
	}
		
}
