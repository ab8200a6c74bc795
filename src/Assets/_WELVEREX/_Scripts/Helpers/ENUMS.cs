/*
 * Declares the enums for analytics attributes, volume shapes and dream objects.
 */
namespace WELVEREX.Analytics
{
	public enum ANALYTICS_ATTRIBUTE {
		SCENE
		,LEVEL
	}
}

public enum VolumeShape
{
	BOX,
	SPHERE
}

namespace WELVEREX.MindPalace
{
	/// <summary>
	/// The values have gaps: MENIR is 1, and PLANT_1 to PLANT_8 are 101 to 108.
	/// </summary>
	public enum DREAM_OBJECT {
		DEFAULT = 0
		, MENIR
		, BED = 3
		, MUSIC_BOX = 10
		, CLIFF_TREE = 15
		, SMOKESTACK = 16
		, DOOR = 20
		, PLANT_0 = 100
		, PLANT_1
		, PLANT_2
		, PLANT_3
		, PLANT_4
		, PLANT_5
		, PLANT_6
		, PLANT_7
		, PLANT_8
	}
}
