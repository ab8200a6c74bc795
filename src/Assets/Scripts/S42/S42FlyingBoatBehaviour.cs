/*
 * Moves the flying boat in the Tree of Life scene. PrepareIntro places the character at its boat
 * spot and parents it there, with the propeller spinning fast. GoToTree lerps the boat to the tree
 * over 15 s, slows the propeller and unparents the character, and GoToFinalDestination lerps to
 * the final spot over 20 s. Each wait matches its lerp duration, so callers can yield on each
 * coroutine.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S42-Tree Of Life/S42FlyingBoatBehaviour")]
public class S42FlyingBoatBehaviour : MonoBehaviour
{
    public AutoRotate propellerAutoRotate;
    public Transform miiLocation;
    public Transform treeDestination;
    public Transform finalDestination;

    private TransformLerpAnimation transformLerpAnimation;

    private void Start()
    {
        transformLerpAnimation = GetComponent<TransformLerpAnimation>();
    }

    public void PrepareIntro()
    {
        Engine.GetCharacterMotor().Locate(miiLocation);
        Engine.GetCharacterMotor().ParentingEnable(miiLocation);
        propellerAutoRotate.speed = 500;
        propellerAutoRotate.StartRotating();
    }

    public IEnumerator GoToTree()
    {
        propellerAutoRotate.speed = 500;
        propellerAutoRotate.StartRotating();
        transformLerpAnimation.Lerp(treeDestination, 15.0f);
        yield return new WaitForSeconds(15);
        propellerAutoRotate.speed = 10;
        Engine.GetCharacterMotor().ParentingDisable();
    }

    public IEnumerator GoToFinalDestination()
    {
        propellerAutoRotate.speed = 500;
        transformLerpAnimation.Lerp(finalDestination, 20.0f);
        yield return new WaitForSeconds(20);
    }
}
