using UnityEngine;
using System.Collections;

/// <summary>
/// The character introduction shown once Mii is awake (the CHARACTER_INTRO_CIN prefab).
/// Showing it ends the game's intro: the panel is shown for a while, then the room is the player's
/// (GAME_INTRO cleared, touch back on) and the room does not play the intro again.
/// </summary>
public class CharacterIntroSequence : MonoBehaviour
{
    [SerializeField]
    private FadeCanvasGroupUI characterPanel;

    [SerializeField]
    private float panelDuration = 3f;

    public void ShowPanel()
    {
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.GAME_CHARACTER_INTRO_DONE);

        StartCoroutine(showPanel());
    }

    IEnumerator showPanel()
    {
        yield return new WaitForSeconds(characterPanel.FadeIn() + panelDuration);
        yield return new WaitForSeconds(characterPanel.FadeOut());

        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.GAME_INTRO);
        Engine.SetTouchEnabled(true);
    }
}
