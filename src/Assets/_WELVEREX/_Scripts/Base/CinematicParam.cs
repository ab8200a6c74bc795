public enum CinematicParam
{
	FastForwardEnabled
	, FastForwardDisabled
}
