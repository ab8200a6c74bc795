/// <summary>
/// Maps each level to an integer, settings at -1 and intro at 0.
/// </summary>
public enum LEVEL
{
	SETTINGS = -1
	,INTRO = 0
	,LEVEL_1 = 1
	,LEVEL_2 = 2
	,LEVEL_3 = 3
	,LEVEL_4 = 4
	,LEVEL_5 = 5
	,LEVEL_6 = 6
	,LEVEL_7 = 7
}
