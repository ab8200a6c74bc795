using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using WELVEREX.Analytics;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;
using StatsClient = WELVEREX.Analytics.Analytics;

// The analytics counters kept in the game file from one launch to the next, the chapter submitted once, and the
// stats client's session with the stats server (its stand-in, started by the test).
public class AnalyticsTests
{
    [Fact]
    public void HintCountersAndGameplayTimeComeBackWithTheSavedGameAndAChapterIsSubmittedOnce()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(AnalyticsTests), nameof(PlayTheIntro), data);
        NewProcess.Run(typeof(AnalyticsTests), nameof(ContinueTheIntro), data);
    }

    [Fact]
    public void TheStatsClientGetsASessionIdAndSendsItWithItsGameplayData()
    {
        NewProcess.Run(typeof(AnalyticsTests), nameof(TalkToTheStatsServer), Game.NewDataFolder());
    }

    static void PlayTheIntro(string data)
    {
        Game.PlayTheIntro(data);

        // Two hints asked, the second while the player has to wait (HintButtonBehaviour), then the game saved.
        WELVEREX_GameAnalytics.TrackHintSystem(false);
        WELVEREX_GameAnalytics.TrackHintSystem(true);
        IOManager.SaveGame();
        string[] game = Game.Save(data, LEVEL.INTRO);
        Assert.Contains("GA_ASK_HINT#2", game);
        Assert.Contains("GA_BLOCKED_HINT#1", game);
        // Played since the intro began, after the splash screen and the fade.
        Assert.InRange(SavedDuration(game), Time.time - 4f, Time.time - 2f);

        // The intro's end submits it (S19BridgeBehaviour); the settings file keeps it as the last submitted.
        WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Intro);
        IOManager.SaveGame(LEVEL.SETTINGS);
        var submitted = Assert.Single(AnalyticsService.Sent, e => e.Key == "ChapterCompleted").Value;
        Assert.Equal(new object[] { "Intro", 2, 1 }, new[] { submitted["chapter"], submitted["askHints"], submitted["blockedHints"] });
    }

    static void ContinueTheIntro(string data)
    {
        Game.MainMenu(data);
        GameObject.Find("Play Button").GetComponent<Button>().onClick.Invoke();

        string[] game = Game.Save(data, LEVEL.INTRO);
        Assert.Equal(2, WELVEREX_GameAnalytics.askHintsPerChapter);
        Assert.Equal(1, WELVEREX_GameAnalytics.blockedHintsPerChapter);
        Assert.Equal(SavedDuration(game), WELVEREX_GameAnalytics.AddGameplayDuration());

        WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Intro);
        Assert.DoesNotContain(AnalyticsService.Sent, e => e.Key == "ChapterCompleted");
    }

    static float SavedDuration(string[] game)
    {
        return float.Parse(game.Single(line => line.StartsWith("GA_DURATION#")).Split('#')[1], CultureInfo.CurrentCulture);
    }

    static void TalkToTheStatsServer(string data)
    {
        StatsServer server = new StatsServer();
        try
        {
            Game.Boot(data, server.Start());
            FieldInfo sessionId = typeof(StatsClient).GetField("sessionId", BindingFlags.Instance | BindingFlags.NonPublic);
            StatsClient client = null;
            Assert.True(WaitForTheServer(() => (client = Object.FindObjectOfType<StatsClient>()) != null && (string)sessionId.GetValue(client) != "null"));

            JSONNode device = JSON.Parse(Received(server, 0));
            Assert.Equal("device", device["call"].Value);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, device["unique_id"].Value);
            Assert.Equal(SystemInfo.deviceModel, device["device_model"].Value);
            Assert.Equal("1", (string)sessionId.GetValue(client));

            client.GameplayData(ANALYTICS_ATTRIBUTE.SCENE, SCENE.TREE_OF_LIFE_INTRO.ToString());
            Assert.True(WaitForTheServer(() => Received(server, 1) != null));
            JSONNode play = JSON.Parse(Received(server, 1));
            Assert.Equal("play", play["call"].Value);
            Assert.Equal("1", play["session_id"].Value);
            Assert.Equal("TREE_OF_LIFE_INTRO", play["attribute"]["SCENE"].Value);
        }
        finally
        {
            server.Stop();
        }
    }

    // The client's request runs on another thread: frames at real time until the condition holds (5 s at most).
    static bool WaitForTheServer(System.Func<bool> condition)
    {
        for (int i = 0; i < 250 && !condition(); i++)
        {
            StandIn.RunFrames(1);
            Thread.Sleep(20);
        }
        return condition();
    }

    static string Received(StatsServer server, int index)
    {
        lock (server.Received)
        {
            return index < server.Received.Count ? server.Received[index] : null;
        }
    }
}
