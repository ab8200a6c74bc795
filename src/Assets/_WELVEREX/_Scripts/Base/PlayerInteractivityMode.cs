/// <summary>
/// Lists the player's interaction modes; None has value zero and is the default.
/// </summary>
public enum PlayerInteractivityMode
{
	None
	, MainMenuUI
	, World
	, InGameUI
	, Conversation
	, MultipleActions
}
