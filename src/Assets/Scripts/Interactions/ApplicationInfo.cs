/*
 * Holds fixed build facts: after Init, the edition is Full, the OS is Android, the platform is
 * GooglePlay and achievements come from a universal XML path with no prefix. The device getters
 * always return fixed values.
 */
using UnityEngine;

using StringUtil;
using FullSerializer;

public static class ApplicationInfo {
	
	public static AppEdition Edition { get; private set; }
	public static AppOS OS { get; private set; }
	public static AppPlatform Platform { get; private set; }
	
	public static string AchievementsXMLResourcePath { get; private set; } 
	public static string AchievementsXMLPrefix { get; private set; } 
	
	
	/// <summary>
	/// Until this runs, the enum properties hold their default values and the string properties are
	/// null.
	/// </summary>
	public static void Init() {
		Edition = AppEdition.Full;
		OS = AppOS.Android;
		Platform = AppPlatform.GooglePlay;
		
		AchievementsXMLResourcePath = "Xml/Universal/Achievements";
		AchievementsXMLPrefix = string.Empty;
	}
	
	public static iOSDeviceType iOSDeviceType {
		get {
			return iOSDeviceType.None;
		}
	}
	
	public static DEVICE_GENERATION DeviceGeneration {
	get {
			return DEVICE_GENERATION.NEW;
		}
	}
}
