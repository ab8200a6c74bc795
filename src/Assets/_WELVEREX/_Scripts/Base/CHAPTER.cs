// Numbered as LEVEL (LevelManager.ChapterParseLevel casts one to the other), in the order the chapters are played.
public enum CHAPTER
{
	Intro = 0
	,Chapter01 = 1
	,Chapter02 = 2
	,Relics = 3
	,Chapter03 = 4
	,Interlude = 5
	,Chapter04 = 6
}
