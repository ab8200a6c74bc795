/*
 * Loads and saves the achievement list as XML. LoadDataStructure reads the bundled definitions
 * from Resources, LoadValues reads the saved copy from the IOManager path, and Save writes this
 * collection back to that path. Each load builds an id-to-array-index dictionary that every lookup
 * needs, so an instance created any other way has no dictionary.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("AchievementCollection")]
public class WELVEREX_AchievementCollection 
{
	[XmlArray("Achievements")]
	[XmlArrayItem("Achievement")]
	public WELVEREX_Achievement[] achievementArray;

	public static bool forceGameCenterReset = false;

	[XmlIgnore]
	private const string defaultPath = "achievements.xml";
	[XmlIgnore]
	private Dictionary<string, int> achievementDictionary;
	
	private static string resourcePath { get { return ApplicationInfo.AchievementsXMLResourcePath; }}

	private static string editionPrefix { get { return ApplicationInfo.AchievementsXMLPrefix; }}
	
	/// <summary>
	/// Copies progress from otherCollection for each id present in both; ids only in
	/// otherCollection are ignored, so the set of achievements always comes from this collection.
	/// Both collections need their dictionaries built.
	/// </summary>
	public void SetValuesFromOtherCollection(WELVEREX_AchievementCollection otherCollection)
	{
		foreach(var achievement in achievementArray)
		{
			if(otherCollection.GetAchievement(achievement.id) != null)
				GetAchievement(achievement.id).SetValues(otherCollection.GetAchievement(achievement.id));
		}
	}

	private WELVEREX_Achievement GetAchievement(string id)
	{
		if (achievementDictionary.ContainsKey(id))
			return achievementArray[achievementDictionary[id]];
		return null;
	}

	public WELVEREX_Achievement GetAchievement(ACHIEVEMENT_ID id)
	{
		// The key is the edition prefix followed by the enum name, so one ACHIEVEMENT_ID maps to a
		// different XML id in each edition.
		string key = string.Format("{0}{1}", editionPrefix, id);
		return GetAchievement(key);
	}

	/// <summary>
	/// FileMode.Create replaces any earlier file, so the saved copy mirrors the whole in-memory
	/// collection.
	/// </summary>
	public void Save()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(WELVEREX_AchievementCollection));
		string fullPath = Path.Combine(IOManager.GetPath(), defaultPath);
		using (var stream = new FileStream(fullPath, FileMode.Create))
		{
			serializer.Serialize(stream, this);
			stream.Close();
		}
	}

	/// <summary>
	/// Returns null when no saved file exists yet; Init treats that as having no saved progress.
	/// </summary>
	public static WELVEREX_AchievementCollection LoadValues()
	{
		var fullPath = Path.Combine(IOManager.GetPath(), defaultPath);
		if (File.Exists(fullPath))
		{
			using (var stream = new FileStream(fullPath, FileMode.Open))
			{
				var serializer = new XmlSerializer(typeof(WELVEREX_AchievementCollection));

				WELVEREX_AchievementCollection result = serializer.Deserialize(stream) as WELVEREX_AchievementCollection;

				stream.Close();
				result.CreateDictionary(result.achievementArray);
				
				return result;
			}
		}
		return null;
	}

	public static WELVEREX_AchievementCollection LoadDataStructure()
	{
		TextAsset res = Resources.Load(resourcePath) as TextAsset;

		// A missing resource gives a warning and null rather than an exception.
		if (res==null)
		{
			Debug.LogWarning("XML FILE not found! :: "+resourcePath);
			return null;
		}

		using (var stream = new StringReader(res.text))
		{
			var serializer = new XmlSerializer(typeof(WELVEREX_AchievementCollection));
						
			WELVEREX_AchievementCollection result = serializer.Deserialize(stream) as WELVEREX_AchievementCollection;
			
			stream.Close();
			result.CreateDictionary(result.achievementArray);

			return result;
		}

	}

	/// <summary>
	/// Maps each id to its index in the array. A repeated id is logged, and then Dictionary.Add
	/// throws on it, which stops the build.
	/// </summary>
	private void CreateDictionary(WELVEREX_Achievement[] achievements)
	{
		if (achievementDictionary==null) achievementDictionary = new Dictionary<string, int>();

		achievementDictionary.Clear();

		int index = 0;
		foreach (var achievement in achievements)
		{
			if (achievementDictionary.ContainsKey(achievement.id))
			{
				Debug.LogError("Achievement Dictionary Key Exists :: "+achievement.id);
			}

			achievementDictionary.Add(achievement.id, index);
			index++;
		}

	}
}
