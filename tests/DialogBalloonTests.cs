using UnityEngine;
using Xunit;

// The dialog balloon shows a key's text from the scene's dictionary or else the global one (Language.T), as a
// conversation balloon at Mii that the camera turns to or as an examine balloon that leaves the camera be, and hides
// itself after its time; the scene's dictionary changes with the scene and a key it lacks shows as not found.
public class DialogBalloonTests
{
    [Fact]
    public void ASceneLineAndAGlobalExamineLineShowInTheirBalloonsUntilTheirTimeIsUp()
    {
        NewProcess.Run(typeof(DialogBalloonTests), nameof(PopAndHide), Game.NewDataFolder());
    }

    [Fact]
    public void AfterASceneChangeTheNewScenesExamineLinesShowAndTheOldScenesKeysAreNotFound()
    {
        NewProcess.Run(typeof(DialogBalloonTests), nameof(PopInTheNextScene), Game.NewDataFolder());
    }

    static bool Shown(string part)
    {
        return Engine.GetDialogBallon().transform.Find(part).gameObject.activeInHierarchy;
    }

    static void PopAndHide(string data)
    {
        Game.PlayTheIntro(data, 2f);
        DialogBalloon balloon = Engine.GetDialogBallon();
        Transform lookAt = Engine.GetPlayerCameraLookAtPivot();

        // A conversation line of the intro's dictionary: the full balloon at Mii, the camera turned to it, shown for
        // 2 s plus 5 s for each 80 characters.
        float duration = balloon.Pop("D41_SUPER_1");
        StandIn.RunFrames(1);
        Assert.Equal("The tree of life.", Game.Balloon().text);
        Assert.True(Shown("Canvas/Balloon Full"));
        Assert.False(Shown("Canvas/Balloon Simple"));
        Assert.Equal(balloon.playerDialogueBalloonPivot.position, lookAt.position);
        Assert.Equal(3.0625f, duration, 3);

        // A key of the global dictionary shown to examine: the simple balloon before the camera, which stays.
        Vector3 looked = lookAt.position;
        balloon.PopGenericExamine("BALL_COLORFUL");
        StandIn.RunFrames(1);
        Assert.Equal("A colorful ball.", Game.Balloon().text);
        Assert.True(Shown("Canvas/Balloon Simple"));
        Assert.False(Shown("Canvas/Balloon Full"));
        Assert.Equal(looked, lookAt.position);

        // It hides itself 7 s after it showed.
        StandIn.RunSeconds(6.5f);
        Assert.True(Shown("Canvas"));
        StandIn.RunSeconds(1f);
        Assert.False(Shown("Canvas"));
    }

    static void PopInTheNextScene(string data)
    {
        Game.PlayTheIntro(data, 2f);
        DialogBalloon balloon = Engine.GetDialogBallon();
        Transform lookAt = Engine.GetPlayerCameraLookAtPivot();

        // With auto-hide off a line stays up until the scene change hides it (and turns auto-hide back on).
        balloon.AutoHideDisable();
        balloon.Pop("D41_SUPER_1");
        StandIn.RunSeconds(8f);
        Assert.True(Shown("Canvas"));
        Game.RegisterScene(SCENE.CLIFF);
        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.DEFAULT_LOCATION, false);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Engine.IsTouchEnabled(), 10));
        Assert.False(Shown("Canvas"));

        // A line the cliff's dictionary marks to examine (E#) is popped in the simple balloon, the camera left be.
        Vector3 looked = lookAt.position;
        balloon.Pop("D12_BIN_EXAMINE");
        StandIn.RunFrames(1);
        Assert.Equal("A trash bin.", Game.Balloon().text);
        Assert.True(Shown("Canvas/Balloon Simple"));
        Assert.Equal(looked, lookAt.position);
        StandIn.RunSeconds(7.5f);
        Assert.False(Shown("Canvas"));

        // The intro's line went with its scene: its key shows as not found, in a conversation balloon.
        balloon.Pop("D41_SUPER_1");
        StandIn.RunFrames(1);
        Assert.Equal("$key_not_found$ :: D41_SUPER_1", Game.Balloon().text);
        Assert.True(Shown("Canvas/Balloon Full"));
    }
}
