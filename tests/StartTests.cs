using UnityEngine;
using UnityEngine.UI;
using Xunit;

// P1, P2: the game started by the host, first with an empty data folder, then again with what the first start saved.
public class StartTests
{
    [Fact]
    public void FirstStartSavesTheSettingsAndPlaysTheIntro()
    {
        NewProcess.Run(typeof(StartTests), nameof(FirstStart), Game.NewDataFolder());
    }

    [Theory]
    [InlineData(true, "Continue")]
    [InlineData(false, "New Game")]
    public void LaterStartRestoresTheSettingsAndOpensTheMainMenu(bool levelSave, string playButtonLabel)
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(StartTests), nameof(FirstStartTurningTheTapIndicatorOn), data, levelSave);
        NewProcess.Run(typeof(StartTests), nameof(LaterStart), data, playButtonLabel);
    }

    static void FirstStart(string data)
    {
        Game.Boot(data);

        // The intro's _INIT (TreeOfLifeInit) sets the intro flag and looks through the player camera.
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE_INTRO) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO)));
        Assert.NotNull(GameObject.Find("_INIT").GetComponent<TreeOfLifeInit>());
        Assert.Same(Engine.GetPlayerCamera(), Engine.GetActiveCamera());

        string[] settings = Game.Save(data, LEVEL.SETTINGS);
        Assert.Contains("LANGUAGE#English", settings);
        Assert.Contains("LEVEL#0", settings);
    }

    static void FirstStartTurningTheTapIndicatorOn(string data, bool levelSave)
    {
        Game.FirstStart(data);
        // The player turns the tap indicator on, which the settings menu saves at once.
        Engine.SetTapIndicatorEnabled(true);
        IOManager.SaveGame(LEVEL.SETTINGS);
        if (!levelSave)
        {
            IOManager.DeleteSaveGameFiles();
        }
    }

    static void LaterStart(string data, string playButtonLabel)
    {
        Game.Boot(data);
        Assert.False(Engine.IsTapIndicatorEnabled());
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu));
        Assert.True(Engine.IsTapIndicatorEnabled());
        Assert.Equal(playButtonLabel, GameObject.Find("Play Button Text").GetComponent<Text>().text);
    }
}
