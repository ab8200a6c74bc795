namespace Brisatec.Inputs
{
	public enum CURSOR_TYPE
	{
		NULL
		, DEFAULT
		, ACTION
		, GO_TO
		, ITEM
		, UI
	}
}
