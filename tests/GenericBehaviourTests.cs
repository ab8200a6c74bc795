using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The generic behaviours a scene wires to its objects, each tapped and doing what its inspector values say (a
// game state set and saved, colliders switched, an animation and its sound, a dialog line, an audio layer faded in
// and out, Mii walked along a path, the camera moved to a new place, a cinematic, a scene change after its
// cinematic); then the rules some of them keep: a dialog held in the game intro and an array of lines in turn, a
// state unset or unknown, an item already taken gone from the scene.
public class GenericBehaviourTests
{
    [Fact]
    public void TappedObjectsDoWhatTheirBehavioursInspectorValuesSay()
    {
        NewProcess.Run(typeof(GenericBehaviourTests), nameof(TapEach), Game.NewDataFolder());
    }

    [Fact]
    public void ADialogObjectIsSilentInTheGameIntroAndSaysItsLinesInTurn()
    {
        NewProcess.Run(typeof(GenericBehaviourTests), nameof(DialogRules), Game.NewDataFolder());
    }

    [Fact]
    public void AStateIsUnsetOrAnUnknownOneIgnoredAndAnItemAlreadyTakenIsGoneFromTheScene()
    {
        NewProcess.Run(typeof(GenericBehaviourTests), nameof(StateRules), Game.NewDataFolder());
    }

    // A tap on the object, then its collider is put off (so that the next one takes its place).
    static void Tap(Component target)
    {
        Game.Tap(target);
        target.GetComponent<Collider>().enabled = false;
    }

    // A cinematic from the camera's place to the given one, looking at the look-at, in the given time.
    static CinematicCameraController Cinematic(Vector3 camera, Vector3 lookAt, float duration, bool stayAtEnd)
    {
        Transform from = Engine.GetPlayerCamera().transform;
        CinematicCameraController ccc = new GameObject("CCC").AddComponent<CinematicCameraController>();
        ccc.usingLastLocationAtEnd = stayAtEnd;
        ccc.cameraLocations = new[]
        {
            new CinematicCameraController.CameraLocation { location = Game.Place(from.position), lookAt = Game.Place(Engine.GetPlayerCameraLookAtPivot().position) },
            new CinematicCameraController.CameraLocation { location = Game.Place(camera), lookAt = Game.Place(lookAt), duration = duration },
        };
        return ccc;
    }

    static void TapEach(string data)
    {
        Game.PlayTheIntro(data, 2f);
        GameObjectsState flags = Engine.GetGameObjectsState();
        // Past the game intro, as the room's intro sequence leaves it.
        flags.UnsetState(FLAG_STATE_ID.GAME_INTRO);

        // A game state named by its string, set and saved.
        SetGameStateBehaviour setState = Game.Ahead<SetGameStateBehaviour>();
        setState.state = "S11_LAMP_ON";
        setState.saveGame = true;
        Tap(setState);
        Assert.True(flags.GetState(FLAG_STATE_ID.S11_LAMP_ON));
        Assert.Contains("STATE#S11_LAMP_ON", Game.Save(data, LevelManager.CurrentLevel));

        // Colliders switched on and off.
        BoxCollider on = Game.Place(new Vector3(0f, -50f, 0f)).gameObject.AddComponent<BoxCollider>();
        on.enabled = false;
        BoxCollider off = Game.Place(new Vector3(0f, -60f, 0f)).gameObject.AddComponent<BoxCollider>();
        ColliderEnableBehaviour colliders = Game.Ahead<ColliderEnableBehaviour>();
        colliders.enableColliders = new Collider[] { on };
        colliders.disableColliders = new Collider[] { off };
        Tap(colliders);
        Assert.True(on.enabled);
        Assert.False(off.enabled);

        // Another object's animation played backwards, with its sound.
        PlayAnimationBehaviour animation = Game.Ahead<PlayAnimationBehaviour>();
        animation.thisGameObject = new GameObject("door");
        animation.animationClip = new AnimationClip { name = "door-open" };
        StandIn.SetClipLength(animation.animationClip, 2f);
        Animation doorAnimation = animation.thisGameObject.AddComponent<Animation>();
        doorAnimation.AddClip(animation.animationClip, "door-open");
        animation.audioSource = animation.thisGameObject.AddComponent<AudioSource>();
        animation.audioSource.clip = new AudioClip();
        animation.reverse = true;
        Tap(animation);
        Assert.True(doorAnimation.IsPlaying("door-open"));
        Assert.True(doorAnimation["door-open"].speed < 0f);
        Assert.True(animation.audioSource.isPlaying);

        // A dialog line in a balloon at its own pivot, the camera turned to it.
        DialogBehaviour dialog = Game.Ahead<DialogBehaviour>();
        dialog.dialogId = "D41_SUPER_2";
        dialog.dialogueBallonPivot = Game.Place(dialog.transform.position + Vector3.up);
        Tap(dialog);
        Assert.Equal("The tree is old.", Game.Balloon().text);
        Assert.Equal(dialog.dialogueBallonPivot.position, Engine.GetPlayerCameraLookAtPivot().position);
        Engine.GetDialogBallon().Hide();

        // A looped sound on its channel, faded in after its delay, held, faded out and gone.
        WELVEREX_PlayAndStopAudioLayerBehvaiour sound = Game.Ahead<WELVEREX_PlayAndStopAudioLayerBehvaiour>();
        sound.channel = WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL;
        sound.clip = new AudioClip();
        sound.volume = 0.5f;
        sound.delay = 0.5f;
        sound.fadeInDuration = 1f;
        sound.duration = 1f;
        sound.fadeOutDuration = 1f;
        Tap(sound);
        WELVEREX_AudioLayer layer = Object.FindObjectsOfType<WELVEREX_AudioLayer>().Single(l => l.Clip == sound.clip);
        Assert.Same(WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL.GetAudioGroup(), layer.audioSource.outputAudioMixerGroup);
        Assert.True(layer.audioSource.loop);
        StandIn.RunSeconds(1.5f);
        Assert.Equal(0.5f, layer.audioSource.volume);
        StandIn.RunSeconds(2.2f);
        Assert.True(layer == null);

        // Mii walked along a path, touch given back at its end.
        Transform mii = Engine.GetCharacterMotor().transform;
        MoveCharacterBehaviour move = Game.Ahead<MoveCharacterBehaviour>();
        move.path = new GameObject("path").AddComponent<CharacterMotionController>();
        move.path.characterLocation = new[] { Game.Place(mii.position + Vector3.right), Game.Place(mii.position + 2f * Vector3.right) };
        Tap(move);
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 5));
        Assert.Equal(move.path.LastLocation.position, mii.position);

        // The camera moved to a new place, where it stays; colliders switched at the end, its own one off.
        Vector3 place = Engine.GetPlayerCamera().transform.position + new Vector3(0f, 1f, -1f);
        ChangePlayerCameraLocationBehaviour location = Game.Ahead<ChangePlayerCameraLocationBehaviour>();
        location.ccc = Cinematic(place, location.transform.position, 1f, true);
        location.colliderToEnable = new Collider[] { off };
        location.colliderToDisable = new Collider[] { on };
        Game.Tap(location);
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(on.enabled);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 3));
        Assert.Equal(place, Engine.GetPlayerCamera().transform.position);
        Assert.True(off.enabled);
        Assert.False(on.enabled);
        Assert.False(location.GetComponent<Collider>().enabled);
        Assert.Equal(GameState.Play, Game.State);

        // A cinematic that takes the camera away and back.
        Vector3 before = Engine.GetPlayerCamera().transform.position;
        CinematicCameraBehaviour cinematic = Game.Ahead<CinematicCameraBehaviour>();
        cinematic.cinematicCameraController = Cinematic(before + Vector3.up, cinematic.transform.position, 1f, false);
        Tap(cinematic);
        Assert.Equal(GameState.Cinematic, Game.State);
        Assert.True(Game.RunUntil(() => Engine.GetPlayerCamera().transform.position.y > before.y + 0.9f, 2));
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 1));
        Assert.Equal(before, Engine.GetPlayerCamera().transform.position);

        // The cliff, after the cinematic (less its last half second).
        Game.RegisterScene(SCENE.CLIFF);
        ChangeSceneBehaviour change = Game.Ahead<ChangeSceneBehaviour>();
        change.scene = SCENE.CLIFF;
        change.location = LOCATION.DEFAULT_LOCATION;
        change.enableSaveGame = false;
        change.ccc = Cinematic(before + Vector3.up, change.transform.position, 2f, false);
        Tap(change);
        Assert.False(Engine.IsTouchEnabled());
        StandIn.RunSeconds(1.3f);
        Assert.Equal(GameState.Cinematic, Game.State);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Engine.IsTouchEnabled(), 10));
    }

    static void DialogRules(string data)
    {
        Game.PlayTheIntro(data, 2f);
        DialogBehaviour dialog = Game.Ahead<DialogBehaviour>();
        dialog.sequencialDialogueFromArray = true;
        dialog.dialogIdArray = new[] { "D41_SUPER_1", "D41_SUPER_2" };
        // The balloon at the object, which the camera turns to, so that the object stays under the finger.
        dialog.dialogueBallonPivot = dialog.transform;

        // In the game intro (a first start's tree of life is in it) the object says nothing.
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO));
        Game.Tap(dialog);
        Assert.False(Engine.GetDialogBallon().transform.Find("Canvas").gameObject.activeSelf);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.GAME_INTRO);

        // Its lines in turn, the first again after the last.
        List<string> said = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            Game.Tap(dialog);
            said.Add(Game.Balloon().text);
            Engine.GetDialogBallon().Hide();
        }
        Assert.Equal(new[] { "The tree of life.", "The tree is old.", "The tree of life." }, said);
    }

    static void StateRules(string data)
    {
        Game.PlayTheIntro(data, 2f);
        GameObjectsState flags = Engine.GetGameObjectsState();
        flags.SetState(FLAG_STATE_ID.S11_LAMP_ON);
        string saved = Path.Combine(data, "Settings", "sgf" + (int)LevelManager.CurrentLevel);
        File.Delete(saved);

        // A state unset, unsaved when the behaviour does not ask.
        SetGameStateBehaviour unset = Game.Ahead<SetGameStateBehaviour>();
        unset.state = "S11_LAMP_ON";
        unset.behaviourType = SetGameStateBehaviour.BEHAVIOUR_TYPE.UNSET;
        Tap(unset);
        Assert.False(flags.GetState(FLAG_STATE_ID.S11_LAMP_ON));
        Assert.False(File.Exists(saved));

        // A state name no flag has: nothing set, nothing saved.
        SetGameStateBehaviour unknown = Game.Ahead<SetGameStateBehaviour>();
        unknown.state = "S11_LAMP_BROKEN";
        unknown.saveGame = true;
        Tap(unknown);
        Assert.False(File.Exists(saved));

        // An item whose flag says it was taken leaves the scene as it starts.
        flags.SetState(FLAG_STATE_ID.S11_COFFEE_CUP_TAKEN);
        GetItemBehaviour cup = Game.Ahead<GetItemBehaviour>();
        cup.objectStateFlagId = FLAG_STATE_ID.S11_COFFEE_CUP_TAKEN;
        StandIn.RunFrames(1);
        Assert.True(cup == null);
    }
}
