using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// An achievement earned through the behaviour that reports it, as the player earns it: its mark in
// Settings/achievements.xml and its notice; a later report of it; the chapter achievement's partial progress.
public class AchievementTests
{
    [Fact]
    public void UnlockingTheTrapDoorEarnsItsAchievementOnceAndChapterProgressStopsShortOfDone()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(AchievementTests), nameof(UnlockTheTrapDoor), data);
        NewProcess.Run(typeof(AchievementTests), nameof(ReportAgainAfterARestart), data);
    }

    static void UnlockTheTrapDoor(string data)
    {
        Game.PlayTheIntro(data);

        // The room's locker in front of the player, and the key held over it (S11LockerBehaviour finds it by name).
        Camera camera = Engine.GetActiveCamera();
        GameObject locker = new GameObject("locker");
        locker.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        locker.transform.position = camera.transform.position + camera.transform.forward * 3f;
        locker.AddComponent<BoxCollider>();
        S11LockerBehaviour behaviour = locker.AddComponent<S11LockerBehaviour>();
        behaviour.unlockAudioSource = locker.AddComponent<AudioSource>();
        InteractiveObject interactive = locker.GetComponent<InteractiveObject>();
        StandIn.SetField(interactive, "behaviour", new InteractiveObjectBehaviour[] { behaviour });
        StandIn.SetField(interactive, "itemInteraction", new[] { INVENTORY_ITEM.TRAP_DOOR_KEY });
        StandIn.SetField(interactive, "tags", new List<string>());
        GameObject key = new GameObject("key(Clone)");
        key.AddComponent<MeshRenderer>();
        AnimationClip unlock = new AnimationClip { name = "key-unlock" };
        StandIn.SetClipLength(unlock, 1f);
        key.AddComponent<Animation>().AddClip(unlock, unlock.name);

        // The key chosen in the inventory (as its item button does), then the locker tapped.
        Engine.GetInventory().AddItem(INVENTORY_ITEM.TRAP_DOOR_KEY);
        Engine.GetInventory().SelectItem(INVENTORY_ITEM.TRAP_DOOR_KEY);
        StandIn.RunFrames(1);
        StandIn.Tap(camera.WorldToScreenPoint(locker.transform.position));
        Assert.True(Game.RunUntil(() => Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_TRAP_DOOR_UNLOCKED), 5));

        XElement achievement = Game.Achievement(data, ACHIEVEMENT_ID.UNLOCK_TRAP_DOOR);
        Assert.Equal("true", achievement.Element("completed").Value);
        Assert.Equal(100.0, (double)achievement.Element("percentCompleted"));
        // A chapter 1 achievement: the chapter's own moves on by its share (one of seven).
        Assert.Equal(100.0 / 7, (double)Game.Achievement(data, ACHIEVEMENT_ID.CHAPTER_1_COMPLETED).Element("percentCompleted"), 9);

        // The HUD's achievement box takes the notice from the queue and shows it.
        TextMesh notice = GameObject.Find("ACHIEVEMENT Message Box").GetComponentInChildren<TextMesh>();
        Assert.True(Game.RunUntil(() => !string.IsNullOrEmpty(notice.text), 2));
        Assert.StartsWith(Language.T("UNLOCK_TRAP_DOOR_TITLE") + "\n", notice.text);
    }

    static void ReportAgainAfterARestart(string data)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU)));
        Assert.True(Game.Achieved("UNLOCK_TRAP_DOOR"));

        string file = Path.Combine(data, "Settings", "achievements.xml");
        string before = File.ReadAllText(file);
        WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.UNLOCK_TRAP_DOOR);
        Assert.Equal(before, File.ReadAllText(file));
        Assert.Null(WELVEREX_AchievementManager.GetAchievementMessageFromQueue());

        // Partial progress that would reach 100 stops at 95: only the report of the achievement itself completes it.
        WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CHAPTER_1_COMPLETED, 90.0);
        XElement chapter = Game.Achievement(data, ACHIEVEMENT_ID.CHAPTER_1_COMPLETED);
        Assert.Equal(95.0, (double)chapter.Element("percentCompleted"));
        Assert.Equal("false", chapter.Element("completed").Value);
        Assert.Null(WELVEREX_AchievementManager.GetAchievementMessageFromQueue());
    }
}
