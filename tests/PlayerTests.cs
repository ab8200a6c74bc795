using Host;
using UnityEngine;
using Xunit;

// Mii's CharacterMotor walks a path in the time Move returns and idles again, is placed by Locate, plays its
// special animations; a drag turns the camera's look-at pivot (the touch rule and the invert-look setting); the
// camera's look-at point follows the pivot (SmoothFollow), snapping while CameraManager places the camera.
public class PlayerTests
{
    [Fact]
    public void MiiWalksAPathInTheTimeMoveReturnsAndThenIdles()
    {
        NewProcess.Run(typeof(PlayerTests), nameof(Walk), Game.NewDataFolder());
    }

    [Fact]
    public void APathFromWhereMiiStandsCountsEveryPlaceAndPlacingHerAtItsEndStopsTheWalk()
    {
        NewProcess.Run(typeof(PlayerTests), nameof(WalkFromHereAndLocate), Game.NewDataFolder());
    }

    [Fact]
    public void ASpecialAnimationHoldsTheIdleForItsClipOrTheGivenTimeUntilStoppedOrReplaced()
    {
        NewProcess.Run(typeof(PlayerTests), nameof(SpecialAnimations), Game.NewDataFolder());
    }

    [Fact]
    public void ADragTurnsThePivotAgainstTheFingerUnlessLookIsInvertedAndNotWhenTheCameraIsLocked()
    {
        NewProcess.Run(typeof(PlayerTests), nameof(InvertLook), Game.NewDataFolder());
    }

    [Fact]
    public void TheLookAtPointFollowsThePivotSmoothlyButSnapsWhileTheCameraIsPlaced()
    {
        NewProcess.Run(typeof(PlayerTests), nameof(CameraFollows), Game.NewDataFolder());
    }

    const float FRAME = Program.FRAME_TIME;

    // A path through the places (position, yaw).
    static CharacterMotionController Path(bool startFromFirstLocation, params (Vector3 position, float yaw)[] places)
    {
        CharacterMotionController path = Scenes.Make<CharacterMotionController>("Path");
        path.startFromFirstLocation = startFromFirstLocation;
        path.characterLocation = new Transform[places.Length];
        for (int i = 0; i < places.Length; i++)
        {
            path.characterLocation[i] = Scenes.Make("Place " + i, path.transform).transform;
            path.characterLocation[i].position = places[i].position;
            path.characterLocation[i].rotation = Quaternion.Euler(0f, places[i].yaw, 0f);
        }
        return path;
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", was " + actual);
    }

    static void Walk(string data)
    {
        Game.PlayAfterTheIntro(data, 2f);
        CharacterMotor mii = Engine.GetCharacterMotor();
        Animation animation = mii.characterPivot.GetComponent<Animation>();
        float step = mii.walkAnimation.length;
        CharacterMotionController path = Path(true, (new Vector3(0f, 0f, 0f), 0f), (new Vector3(1f, 0f, 0f), 90f), (new Vector3(1f, 0f, 1f), 0f));

        // Put at the first place, a walk clip's length for each place after it.
        Assert.Equal(2 * step, mii.Move(path));
        Assert.Equal(path.characterLocation[0].position, mii.transform.position);
        StandIn.RunSeconds(step / 2f);
        Assert.True(animation.IsPlaying(mii.walkAnimation.name));
        Assert.InRange(mii.transform.position.x, 0.1f, 0.9f);

        // Through the second place, turning to its way, on to the last; there the idle plays again.
        StandIn.RunSeconds(step / 2f);
        Near(path.characterLocation[1].position, mii.transform.position);
        Assert.InRange(mii.transform.eulerAngles.y, 80f, 100f);
        StandIn.RunSeconds(step + 2 * FRAME);
        Near(path.LastLocation.position, mii.transform.position);
        Assert.True(Vector3.Angle(path.LastLocation.forward, mii.transform.forward) < 10f);
        StandIn.RunFrames(1);
        Assert.True(animation.IsPlaying(mii.baseIdleAnimation.name));
    }

    static void WalkFromHereAndLocate(string data)
    {
        Game.PlayAfterTheIntro(data, 2f);
        CharacterMotor mii = Engine.GetCharacterMotor();
        float step = mii.walkAnimation.length;
        Vector3 start = mii.transform.position;
        CharacterMotionController path = Path(false, (start + new Vector3(1f, 0f, 0f), 0f), (start + new Vector3(2f, 0f, 0f), 0f), (start + new Vector3(3f, 0f, 0f), 45f));

        // Not put at its first place: Mii walks there from where she stands, so every place counts.
        Assert.Equal(3 * step, mii.Move(path));
        Assert.Equal(start, mii.transform.position);
        StandIn.RunSeconds(step * 1.5f);
        Assert.InRange(mii.transform.position.x - start.x, 1.1f, 1.9f);

        // Placed at the path's end mid-walk: there, turned as it is, and she walks no more.
        mii.LocateAtLastLocation(path);
        Assert.Equal(path.LastLocation.position, mii.transform.position);
        Assert.Equal(path.LastLocation.rotation, mii.transform.rotation);
        StandIn.RunSeconds(step);
        Assert.Equal(path.LastLocation.position, mii.transform.position);
        Assert.Equal(path.LastLocation.rotation, mii.transform.rotation);
    }

    static void SpecialAnimations(string data)
    {
        Game.PlayAfterTheIntro(data, 2f);
        CharacterMotor mii = Engine.GetCharacterMotor();
        Animation animation = mii.characterPivot.GetComponent<Animation>();
        AnimationClip special = mii.specialAnimationClip[(int)PLAYER_ANIMATION.MISSING_MO_CINEMATIC_2];
        StandIn.SetClipLength(special, 1.5f);

        // For its clip's length: the clip plays, the idle is held.
        Assert.Equal(1.5f, mii.SpecialAnimate(PLAYER_ANIMATION.MISSING_MO_CINEMATIC_2));
        StandIn.RunFrames(1);
        Assert.True(animation.IsPlaying(special.name));
        Assert.False(mii.idleEnabled);
        StandIn.RunSeconds(1.5f - 2 * FRAME);
        Assert.False(mii.idleEnabled);
        StandIn.RunFrames(2);
        Assert.True(mii.idleEnabled);
        StandIn.RunFrames(1);
        Assert.True(animation.IsPlaying(mii.baseIdleAnimation.name));

        // For a given time, however long its clip; another one begun meanwhile holds the idle for its own time.
        Assert.Equal(0.5f, mii.SpecialAnimate(PLAYER_ANIMATION.MISSING_MO_CINEMATIC_2, 0.5f));
        StandIn.RunSeconds(0.3f);
        Assert.Equal(1.5f, mii.SpecialAnimate(PLAYER_ANIMATION.MISSING_MO_CINEMATIC_2));
        StandIn.RunSeconds(0.5f);
        Assert.False(mii.idleEnabled);
        StandIn.RunSeconds(1.1f);
        Assert.True(mii.idleEnabled);

        // Stopped: the idle comes back at once.
        mii.SpecialAnimate(PLAYER_ANIMATION.MISSING_MO_CINEMATIC_2);
        StandIn.RunFrames(1);
        mii.StopSpecialAnimation();
        Assert.True(mii.idleEnabled);
        StandIn.RunFrames(1);
        Assert.True(animation.IsPlaying(mii.baseIdleAnimation.name));
    }

    // A finger put down, moved past the drag threshold, dragged on by the delta, lifted.
    static void Drag(Vector2 delta)
    {
        Vector2 start = new Vector2(900f, 500f);
        StandIn.SetTouches(new Touch { position = start, phase = TouchPhase.Began });
        StandIn.RunFrames(1);
        StandIn.SetTouches(new Touch { position = start + new Vector2(60f, 60f), deltaPosition = new Vector2(60f, 60f), phase = TouchPhase.Moved });
        StandIn.RunFrames(1);
        StandIn.SetTouches(new Touch { position = start + new Vector2(60f, 60f) + delta, deltaPosition = delta, phase = TouchPhase.Moved });
        StandIn.RunFrames(1);
        StandIn.SetTouches(new Touch { position = start + new Vector2(60f, 60f) + delta, phase = TouchPhase.Ended });
        StandIn.RunFrames(1);
    }

    static void InvertLook(string data)
    {
        Game.PlayAfterTheIntro(data, 2f);
        Transform camera = Engine.GetPlayerCamera().transform;
        Transform pivot = Engine.GetPlayerCameraLookAtPivot();
        Vector2 rightAndUp = new Vector2(30f, 30f);

        // Dragged right and up, the pivot goes left and down of the camera's view, staying as far from it.
        Vector3 before = pivot.position;
        Vector3 right = camera.right;
        Drag(rightAndUp);
        Vector3 moved = pivot.position - before;
        Assert.True(Vector3.Dot(moved, right) < -0.01f, "moved " + moved);
        Assert.True(moved.y < -0.01f, "moved " + moved);
        Assert.Equal(2f, Vector3.Distance(pivot.position, camera.position), 3);

        // Inverted, it goes with the finger.
        Engine.SetInvertLookAxis(true);
        before = pivot.position;
        right = camera.right;
        Drag(rightAndUp);
        moved = pivot.position - before;
        Assert.True(Vector3.Dot(moved, right) > 0.01f, "moved " + moved);
        Assert.True(moved.y > 0.01f, "moved " + moved);

        // A locked gameplay camera does not turn.
        Engine.LockGameplayCamera();
        before = pivot.position;
        Drag(rightAndUp);
        Assert.Equal(before, pivot.position);
    }

    static void CameraFollows(string data)
    {
        Game.PlayAfterTheIntro(data, 2f);
        CameraManager cameras = Engine.GetCameraManager();
        Transform camera = Engine.GetPlayerCamera().transform;
        Transform pivot = Engine.GetPlayerCameraLookAtPivot();
        Transform lookAt = cameras.smoothFollow.transform;

        // The pivot moved: the look-at point eases after it by its damping each frame, and the camera faces it.
        Vector3 from = lookAt.position;
        pivot.position += new Vector3(1f, 0f, 0f);
        StandIn.RunFrames(1);
        Near(Vector3.Lerp(from, pivot.position, FRAME * cameras.smoothFollow.Damping), lookAt.position, 0.001f);
        Assert.True(Game.RunUntil(() => Vector3.Distance(lookAt.position, pivot.position) < 0.001f, 3));
        StandIn.RunFrames(1);
        Near((lookAt.position - camera.position).normalized, camera.forward, 0.001f);

        // Placed (Locate): the camera at the place, turned as it is, the pivot two ahead, the look-at point on it
        // at once; then it eases again.
        Transform place = Scenes.Make("Camera Place").transform;
        place.position = new Vector3(4f, 3f, -2f);
        place.rotation = Quaternion.Euler(0f, 90f, 0f);
        cameras.StartCoroutine(cameras.Locate(place));
        StandIn.RunFrames(2);
        Assert.Equal(place.position, camera.position);
        Near(place.position + place.forward * 2f, pivot.position, 0.001f);
        Assert.Equal(pivot.position, lookAt.position);
        Assert.True(cameras.smoothFollow.Smooth);
        from = lookAt.position;
        pivot.position += new Vector3(0f, 1f, 0f);
        StandIn.RunFrames(1);
        Near(Vector3.Lerp(from, pivot.position, FRAME * cameras.smoothFollow.Damping), lookAt.position, 0.001f);
    }
}
