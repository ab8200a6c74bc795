using Host;
using UnityEngine;
using Xunit;

// Comics: the intro comic (ComicIntroSequence) shows its pages by time, then its ComicInterface changes to the next
// scene; a double tap on the comic skips to it. The "Missing U" comic (ComicMissingUSequence) shows its pages, then
// starts the next level. No code of the game changes to a comic's scene (no SCENE value names one and no
// ChangeScene/GoToLevel leads there), so each comic is built in the running intro scene, as its scene would hold it.
public class ComicTests
{
    [Fact]
    public void TheIntroComicShowsItsPagesByTimeThenGoesToTheNextScene()
    {
        NewProcess.Run(typeof(ComicTests), nameof(IntroComic), Game.NewDataFolder());
    }

    [Fact]
    public void OnlyTwoTapsWithinTheDoubleTapTimeSkipTheComic()
    {
        NewProcess.Run(typeof(ComicTests), nameof(SkipComic), Game.NewDataFolder());
    }

    [Fact]
    public void TheMissingUComicShowsItsPagesThenStartsTheNextLevel()
    {
        NewProcess.Run(typeof(ComicTests), nameof(MissingUComic), Game.NewDataFolder());
    }

    static void IntroComic(string data)
    {
        ComicIntroSequence comic = Comic<ComicIntroSequence>(data, 5, 8, 4);
        ComicInterface comicInterface = Scenes.Make<ComicInterface>("Comic Interface");
        comicInterface.nextScene = SCENE.ROOM;
        comic.comicInterface = comicInterface;
        Camera camera = comic.ccManager._camera;

        // Page 1: dawn, its box, the camera zooming in.
        StandIn.RunFrames(3);
        Assert.True(Shown(comic.panel[0]) && camera.orthographicSize < 10f);
        Assert.Same(comic.texture[0], comic.panel[0].GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Equal("Dawn.", comic.dialogBox[0].textMesh.text);
        // Page 2 behind the fade: sky and rock, four boxes.
        Assert.True(Game.RunUntil(() => Shown(comic.panel[1]), 15));
        Assert.Equal(5f, camera.orthographicSize, 3);
        Assert.False(Shown(comic.panel[0]));
        Assert.True(Shown(comic.panel[2]));
        Assert.Equal("A door.", comic.dialogBox[3].textMesh.text);
        // Page 3: houses and door, three boxes, the fourth hidden.
        Assert.True(Game.RunUntil(() => Shown(comic.panel[3]), 40));
        Assert.True(Shown(comic.panel[4]) && !Shown(comic.panel[1]));
        Assert.Equal("Mii goes out.", comic.dialogBox[2].textMesh.text);
        Assert.Equal("", comic.dialogBox[3].textMesh.text);
        Assert.True(Vector3.Distance(new Vector3(0f, 109f, 0f), comic.ccSkyManager._camera.transform.localPosition) < 0.01f);
        // The last pan and zoom, then the next scene.
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 60));
    }

    static void SkipComic(string data)
    {
        ComicIntroSequence comic = Comic<ComicIntroSequence>(data, 5, 8, 4);
        ComicInterface comicInterface = Scenes.Make<ComicInterface>("Comic Interface");
        comicInterface.nextScene = SCENE.ROOM;
        comic.comicInterface = comicInterface;
        Vector2 point = new Vector2(Screen.width / 2f, Screen.height / 2f);

        // Two taps half a second apart: each a first tap.
        StandIn.Tap(point);
        StandIn.RunSeconds(0.5f);
        StandIn.Tap(point);
        StandIn.RunSeconds(0.5f);
        Assert.Equal(GameState.Play, Game.State);
        Assert.Equal("Dawn.", comic.dialogBox[0].textMesh.text);

        // A double tap: the next scene at once.
        StandIn.Tap(point);
        StandIn.RunFrames(3);
        StandIn.Tap(point);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM), 5));
    }

    static void MissingUComic(string data)
    {
        ComicMissingUSequence comic = Comic<ComicMissingUSequence>(data, 7, 3, 1);
        comic.dialogPivot = new[] { Scenes.Make("Pivot 0").transform, Scenes.Make("Pivot 1").transform };

        // The knock, then the houses one by one.
        StandIn.RunFrames(3);
        Assert.True(Shown(comic.panel[0]));
        Assert.True(Game.RunUntil(() => Shown(comic.panel[1]), 10));
        Assert.Equal("Knock knock.", comic.dialogBox[0].textMesh.text);
        Assert.True(Game.RunUntil(() => Shown(comic.panel[3]) && Shown(comic.panel[4]), 30));
        Assert.Equal("Mii looks at the houses.", comic.dialogBox[0].textMesh.text);
        // Nobody home in the game's balloon; then rock and sky.
        Assert.True(Game.RunUntil(() => Game.Balloon().text == "Nobody is home.", 30));
        Assert.True(Game.RunUntil(() => Shown(comic.panel[5]) && Shown(comic.panel[6]), 15));
        Assert.Equal("Someone is missing.", Game.Balloon().text);
        Assert.Equal("", comic.dialogBox[0].textMesh.text);

        // The next level after the intro: level 1 in the room.
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 20));
        Assert.Equal(LEVEL.LEVEL_1, LevelManager.CurrentLevel);
    }

    // A first start's intro, then the comic on it: its panels and textures, the camera managers, the dialog boxes and
    // their places. The comic starts with the next frame.
    static T Comic<T>(string data, int panels, int places, int boxes) where T : MonoBehaviour
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE_INTRO) && Game.State == GameState.Play));
        Game.RegisterScene(SCENE.ROOM);
        T comic = Scenes.Make<T>("Comic");
        GameObject[] panel = new GameObject[panels];
        Texture2D[] texture = new Texture2D[panels];
        for (int i = 0; i < panels; i++)
        {
            panel[i] = Scenes.Make("Panel " + i);
            panel[i].AddComponent<MeshRenderer>();
            texture[i] = new Texture2D();
        }
        Transform[] place = new Transform[places];
        for (int i = 0; i < places; i++)
        {
            place[i] = Scenes.Make("Box Place " + i).transform;
        }
        ComicDialogBox[] box = new ComicDialogBox[boxes];
        for (int i = 0; i < boxes; i++)
        {
            box[i] = Scenes.Make<ComicDialogBox>("Dialog Box " + i);
            box[i].boxPivot = Scenes.Make("Pivot", box[i].transform).transform;
            box[i].whiteBox = Scenes.Make<MeshRenderer>("White", box[i].boxPivot).transform;
            box[i].blackBox = Scenes.Make<MeshRenderer>("Black", box[i].boxPivot).transform;
            box[i].textMesh = Scenes.Make<TextMesh>("Text", box[i].boxPivot);
            box[i].textMesh.gameObject.AddComponent<MeshRenderer>();
        }
        StandIn.SetField(comic, "ccManager", CameraManager("Comic Camera"));
        StandIn.SetField(comic, "ccSkyManager", CameraManager("Sky Camera"));
        Scenes.Set(comic, "panel", panel, "texture", texture, "dialogBoxTransform", place, "dialogBox", box);
        return comic;
    }

    static ComicCameraManager CameraManager(string name)
    {
        ComicCameraManager manager = Scenes.Make<ComicCameraManager>(name);
        manager._camera = manager.gameObject.AddComponent<Camera>();
        manager._camera.orthographic = true;
        return manager;
    }

    static bool Shown(GameObject panel)
    {
        return panel.GetComponent<MeshRenderer>().enabled;
    }
}
