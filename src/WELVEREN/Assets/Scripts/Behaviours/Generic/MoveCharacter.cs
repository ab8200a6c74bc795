/*
 * Moves the character along a motion path when triggered, with input disabled and the cinematic
 * mask open. The motor's Move returns the time to wait. After that wait the mask closes, input
 * returns and the behaviour can fire again.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/Generic/Move Character")]
public class MoveCharacterBehaviour : InteractiveObjectBehaviour {

    public CharacterMotionController path;

    private bool behaveIsDone = true;

    void Start() {

    }

    public override void Behave() {
        if (behaveIsDone) {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(SequentialBehave());
        }
    }

    private IEnumerator SequentialBehave() {
        Engine.GetCameraManager().CinematicMaskOpen();
        yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(path));
        Engine.GetCameraManager().CinematicMaskClose();
        Engine.SetTouchEnabled(true);
        behaveIsDone = true;
    }
}
