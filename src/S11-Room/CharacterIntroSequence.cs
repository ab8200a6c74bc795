using UnityEngine;

/// <summary>
/// The character introduction shown once Mii is awake (the CHARACTER_INTRO_CIN prefab).
/// Showing it ends the game's character intro: the room does not play it again.
/// </summary>
public class CharacterIntroSequence : MonoBehaviour
{
    [SerializeField]
    private FadeCanvasGroupUI characterPanel;

    public void ShowPanel()
    {
        characterPanel.FadeIn();

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.GAME_CHARACTER_INTRO_DONE);
    }
}
