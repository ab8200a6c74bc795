/*
 * Shows a dialogue balloon when triggered, unless the GAME_INTRO flag is set. The dialogue id is
 * either the fixed one, the next one from an array in turn, or one picked at random from that
 * array. A coroutine pops the balloon, optionally plays a clip at a random pitch and waits for the
 * clip's length. Only then does it re-arm the trigger, so any trigger in the meantime is ignored.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/Generic/DialogBehaviour")]
public class DialogBehaviour : InteractiveObjectBehaviour {

    public string dialogId;
    public bool sequencialDialogueFromArray;
    public bool randomDialogueFromArray;
    public string[] dialogIdArray;
    public Transform dialogueBallonPivot;
    public AudioSource audioSource;
    public float pitchMin = 1;
    public float pitchMax = 1;

    private int dialogueIndex = 0;

    private bool behaveIsDone = true;

    public override void Behave() {
        if (behaveIsDone && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO)) {
            behaveIsDone = false;
            StartCoroutine(ShowDialogue());
        }
    }

    private IEnumerator ShowDialogue() {

        string _dialoguId = dialogId;
        if (sequencialDialogueFromArray) {
            // This cycles through the array. With three ids, uses go 0, 1, 2, and the index wraps
            // back to 0 after the third use.
            _dialoguId = dialogIdArray[dialogueIndex];
            dialogueIndex++;
            if (dialogueIndex == dialogIdArray.Length) {
                dialogueIndex = 0;
            }
        } else if(randomDialogueFromArray) {
            _dialoguId = dialogIdArray[Random.Range(0, dialogIdArray.Length)];
        }

        if (dialogueBallonPivot == null) {
            Engine.GetDialogBallon().Pop(_dialoguId);
        } else {
            Engine.GetDialogBallon().Pop(_dialoguId, dialogueBallonPivot);
        }

        if (audioSource != null) {
            audioSource.pitch = Random.Range(pitchMin, pitchMax);
            audioSource.Play();
            yield return new WaitForSeconds(audioSource.clip.length);
        }

        yield return null;
        behaveIsDone = true;
    }
}
