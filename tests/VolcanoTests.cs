using System.Linq;
using Brisatec.Conversation;
using Brisatec.Inputs;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// S27/S28 (level 4): the coloured stones on the altars of their colours light the beams; a beam lit with all three in
// place calls the inner being's vehicle, whose worm outro ends the level (WORM_INNER_BEING). Rokm in the cave (DC28_)
// tells of the volcano heart; then Mii jumps into the crater (TRUST) → VOLCANO_HEART.
public class VolcanoTests
{
    [Fact]
    public void TheStonesOnTheirAltarsLightTheBeamsThatCallTheWorm()
    {
        NewProcess.Run(typeof(VolcanoTests), nameof(CallTheWorm), Game.NewDataFolder());
    }

    [Fact]
    public void AStoneOfAnotherColourLightsNothingAndOneBeamCallsNoWorm()
    {
        NewProcess.Run(typeof(VolcanoTests), nameof(WrongStones), Game.NewDataFolder());
    }

    [Fact]
    public void RokmTellsOfTheHeartAndMiiJumpsIntoTheCrater()
    {
        NewProcess.Run(typeof(VolcanoTests), nameof(JumpIntoTheCrater), Game.NewDataFolder());
    }

    static readonly string[] Types = { "TRANSITION", "TRUST", "COMPANIONSHIP" };

    static void CallTheWorm(string data)
    {
        Begin(data);
        Game.RegisterScene(SCENE.MIND_PALACE);
        foreach (string type in Types)
        {
            Use(type, type);
            Assert.True(Game.RunUntil(Engine.IsTouchEnabled, 5));
            Assert.Contains("STATE#S27_" + type + "_ALTAR_" + type + "_STONE_PLACED", Game.Save(data, LEVEL.LEVEL_4));
        }

        // The companionship beam's message closed: the vehicle comes, the worm talks with Mii, the level ends.
        Light("COMPANIONSHIP");
        Assert.Equal(Language.T("D27_COMPANIONSHIP_ABILITY"), Narrative("Body"));
        Close();
        Assert.Contains("STATE#S27_CALL_INNER_BEING_STARTED", Game.Save(data, LEVEL.LEVEL_4));
        Assert.True(Game.RunUntil(() => Game.Balloon().text == Language.T("D27_WORM_CONVERSATION_WORM_1_1"), 60));
        Assert.True(Game.RunUntil(() => Game.Achieved("WORM_INNER_BEING"), 300));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MIND_PALACE), 20));
        Assert.Equal(LEVEL.LEVEL_5, LevelManager.CurrentLevel);
    }

    static void WrongStones(string data)
    {
        Begin(data);

        // Trust on the companionship altar lights no beam and is taken back.
        Use("TRUST", "COMPANIONSHIP");
        Assert.True(Game.Flag(FLAG_STATE_ID.S27_COMPANIONSHIP_ALTAR_TRUST_STONE_PLACED));
        Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.STONE_TRUST));
        Tap("COMPANIONSHIP Beam");
        Assert.False(Get<S27AltarBeamBehaviour>("COMPANIONSHIP Beam").beamPS.isPlaying);
        Tap("COMPANIONSHIP TRUST");
        Assert.True(Game.RunUntil(() => WELVEREX_Inventory.HasItem(INVENTORY_ITEM.STONE_TRUST) && Engine.IsTouchEnabled(), 10));
        Assert.False(Game.Flag(FLAG_STATE_ID.S27_COMPANIONSHIP_ALTAR_TRUST_STONE_PLACED));

        // On its own altar it stays; its beam lights alone, and its message closes without the worm.
        Use("TRUST", "TRUST");
        Tap("TRUST TRUST");
        Assert.Equal(Language.T("D27_ALTAR_STONE_CANNOT_REMOVE"), Game.Balloon().text);
        Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.STONE_TRUST));
        Light("TRUST");
        Close();
        StandIn.RunSeconds(3f);
        Assert.False(Game.Flag(FLAG_STATE_ID.S27_CALL_INNER_BEING_STARTED));
    }

    static void JumpIntoTheCrater(string data)
    {
        Begin(data);
        Tap("Crater");
        Assert.Equal(Language.T("D27_CRATER"), Game.Balloon().text);

        // In the cave Rokm asks for help; A1, B3 (Rokm found), C1, then C3 (now offered): the volcano heart.
        Tap("To Cave");
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.VOLCANO_CAVE) && Engine.IsTouchEnabled(), 30));
        Assert.True(Game.RunUntil(() => Enumerable.Range(2, 4).Select(i => Language.T("D28_CREATURE_HELP_" + i)).Contains(Game.Balloon().text), 5));
        Tap("Rokm");
        foreach (int box in new[] { 1, 3, 1, 3 })
        {
            Assert.True(Game.RunUntil(() => Object.FindObjectOfType<ConversationManager>().GetComponent<Animator>().GetBool("ShowBool"), 60));
            InputManager.OnDialogueOptionAct((ConversationActionBox.ActionBoxId)box);
        }
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S28_CREATURE_SPOKE_ABOUT_VOLCANO_HEART) && Engine.IsTouchEnabled(), 60));
        Assert.Contains("COMPLETED_TASK#LEVEL3_FIND_ROKM", Game.Save(data, LEVEL.LEVEL_4));
        Assert.Contains("TASK#LEVEL3_FROZE_VOLCANO_HEART", Game.Save(data, LEVEL.LEVEL_4));

        // Now the crater offers the jump.
        Tap("To Volcano");
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.VOLCANO) && Engine.IsTouchEnabled(), 30));
        Tap("Crater");
        Assert.True(Game.RunUntil(() => Game.State == GameState.MultipleActionsPanel, 1));
        GameObject.Find("Multiple Actions/Buttons").GetComponentInChildren<Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => Game.Balloon().text == Language.T("D27_JUMP_2"), 20));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.VOLCANO_HEART), 20));
        Assert.True(Game.Achieved("TRUST"));
    }

    #region Scenes

    static object[] s_Parts;

    // A first start, level 4 begun (in the dump), then the volcano reached, the three coloured stones in hand.
    static void Begin(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.DUMP);
        Game.RegisterScene(SCENE.VOLCANO, Volcano);
        Game.RegisterScene(SCENE.VOLCANO_CAVE, Cave);
        Game.RegisterScene(SCENE.VOLCANO_HEART);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_4);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DUMP) && Engine.IsTouchEnabled(), 20));
        Engine.GetSceneManager().ChangeScene(SCENE.VOLCANO, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.VOLCANO) && Engine.IsTouchEnabled(), 20));
        foreach (string type in Types)
        {
            Engine.GetInventory().AddItem(E<INVENTORY_ITEM>("STONE_" + type));
        }
    }

    // Each altar: the stone placeholder taking the coloured stones, a hidden stone of each colour on it, the beam above.
    static void Volcano(GameObject init)
    {
        Parts();
        S27AltarPuzzleBehaviour puzzle = Scenes.Make<S27AltarPuzzleBehaviour>("Altar Puzzle");
        puzzle.wormVehicle = Wire(Scenes.Make<S27InnerBeingVehicleBehaviour>("Vehicle"));
        Wire(init.AddComponent<VolcanoInit>()).callInnerBeing = puzzle.wormVehicle;
        for (int i = 0; i < 3; i++)
        {
            S27AltarBehaviour altar = Game.Tappable<S27AltarBehaviour>(Types[i], new Vector3(3f + 2f * i, 0.5f, 6f), Types.Select(t => E<INVENTORY_ITEM>("STONE_" + t)).ToArray());
            altar.altarType = (S27AltarBehaviour.ALTAR_TYPE)i;
            altar.altarPart = S27AltarBehaviour.ALTAR_PART.STONE_PLACEHOLDER;
            foreach (string colour in Types)
            {
                S27StoneBehaviour stone = Game.Tappable<S27StoneBehaviour>(Types[i] + " " + colour, altar.transform.position);
                stone.gameObject.AddComponent<MeshRenderer>().enabled = stone.GetComponent<Collider>().enabled = false;
                stone.altarType = E<S27StoneBehaviour.ALTAR_STONE_TYPE>(Types[i]);
                stone.stoneType = E<S27StoneBehaviour.ALTAR_STONE_TYPE>(colour);
                stone.placeholderCollider = altar.GetComponent<Collider>();
                typeof(S27AltarBehaviour).GetField(colour.ToLower() + "StoneBehaviour").SetValue(altar, Wire(stone));
            }
            S27AltarBeamBehaviour beam = Game.Tappable<S27AltarBeamBehaviour>(Types[i] + " Beam", altar.transform.position + 2f * Vector3.up);
            beam.altarType = (S27AltarBeamBehaviour.ALTAR_TYPE)i;
            beam.altarPuzzle = puzzle;
            beam.beamPS = Scenes.Make<MeshRenderer>("Beam", beam.transform).gameObject.AddComponent<ParticleSystem>();
            beam.beamPrewarmPS = Scenes.Make<MeshRenderer>("Beam Prewarm", beam.transform).gameObject.AddComponent<ParticleSystem>();
            Wire(beam);
            Wire(altar);
        }
        Wire(Game.Tappable<S27CraterBehaviour>("Crater", new Vector3(5f, 1.5f, 8f)));
        Wire(Game.Tappable<ChangeSceneBehaviour>("To Cave", new Vector3(7f, 1f, 8f))).scene = SCENE.VOLCANO_CAVE;
    }

    static void Cave(GameObject init)
    {
        Parts();
        VolcanoCaveInit cave = Wire(init.AddComponent<VolcanoCaveInit>());
        cave.creatureBehaviour = Wire(Game.Tappable<S28CreatureBehaviour>("Rokm", new Vector3(4f, 1f, 6f)));
        S28CreatureConversationExitBehaviour talk = Wire(cave.creatureBehaviour.gameObject.AddComponent<S28CreatureConversationExitBehaviour>());
        talk.creatureBehaviour = cave.creatureBehaviour;
        Scenes.Set(cave.creatureBehaviour, "conversationResponse", talk);
        Wire(Game.Tappable<ChangeSceneBehaviour>("To Volcano", new Vector3(7f, 1f, 8f))).scene = SCENE.VOLCANO;
    }

    // What the behaviours play with: a shot from the location's camera place, a step of Mii's, the outro's camera, etc.
    static void Parts()
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("CCC");
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Game.Place(new Vector3(5f, 1.5f, 1f)), lookAt = Game.Place(new Vector3(5f, 1f, 5f)), duration = 1f
        };
        ccc.cameraLocations = new[] { shot, shot };
        ccc.duration = 1f;
        CharacterMotionController path = Scenes.Make<CharacterMotionController>("Path");
        path.estimatedDuration = 1f;
        path.characterLocation = new[] { Game.Place(new Vector3(4f, 0f, 3.5f)) };
        AnimationClip clip = new AnimationClip { name = "clip" };
        AudioClip sound = new AudioClip();
        WELVEREX_AudioLayer layer = Scenes.Make<WELVEREX_AudioLayer>("Sound");
        WELVEREX_ForegroundAlgorithmicMusic music = Scenes.Make<WELVEREX_ForegroundAlgorithmicMusic>("Music");
        music.audioClips = new[] { sound };
        FadeMeshFX fade = Scenes.Make<FadeMeshFX>("Fade");
        fade.thisMeshRenderer = fade.gameObject.AddComponent<MeshRenderer>();
        s_Parts = new object[] { ccc, path, path.characterLocation[0], clip, sound, layer, new[] { layer, layer, layer }, layer.GetComponent<AudioSource>(),
            music, fade, Scenes.Make<Animation>("Prop").gameObject, Scenes.Make<Camera>("Outro Camera"), Scenes.Make<Light>("Light"),
            Scenes.Make<ParticleSystem>("Particles"), Scenes.Make<WELVEREX_PlayAndStopAudioLayerBehvaiour>("Lava") };
    }

    // The inspector references still empty, each given the shared part of its very type.
    static T Wire<T>(T behaviour) where T : Component => Game.Wire(behaviour, s_Parts);

    #endregion

    #region Playing

    static T E<T>(string name)
    {
        return (T)System.Enum.Parse(typeof(T), name);
    }

    static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // The altar's beam tapped: it plays, and the altar's message shows once the shot is over.
    static void Light(string type)
    {
        Tap(type + " Beam");
        Assert.True(Get<S27AltarBeamBehaviour>(type + " Beam").beamPS.isPlaying);
        Assert.True(Game.RunUntil(() => Narrative("Header") == Language.T("D27_ALTAR_ENABLED"), 5));
    }

    static void Close()
    {
        Get<Button>("Narrative Menu/Close Button").onClick.Invoke();
    }

    // Once the camera stands still (a balloon turns it to the speaker).
    static void Tap(string name)
    {
        Assert.True(Game.CameraStill(5));
        Game.Tap(name);
    }

    // The stone of the colour chosen as its inventory button does, then the altar's placeholder tapped.
    static void Use(string colour, string altar)
    {
        Engine.GetInventory().SelectItem(E<INVENTORY_ITEM>("STONE_" + colour));
        StandIn.RunFrames(1);
        Tap(altar);
    }

    static string Narrative(string part)
    {
        return Get<Text>("Narrative Menu/" + part).text;
    }

    #endregion
}
