/*
 * Checks the game's achievements end to end. Levels are started and played through the TestGame,
 * Host and Engine helpers, and the tests then read the profile, the saved profiles.json, the
 * on-screen notifications and the analytics lines in TestGame.Output. Notifications and Count are
 * the readers shared by all tests. The last tests destroy the scene's Achievements object and add
 * an AccumulatedPointsAchievement with hand-made items, so only those items decide what is
 * awarded.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    /// <summary>
    /// Each live Notification becomes "title: text [icon]" through its private fields. A missing
    /// icon texture leaves the brackets empty through the null-conditional.
    /// </summary>
    private static List<string> Notifications()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(Notification)).Cast<Notification>()
            .Select(n => TestGame.Field<TextMesh>(n, "_title").text + ": " + TestGame.Field<TextMesh>(n, "_text").text
                + " [" + TestGame.Field<Renderer>(n, "_icon").material.mainTexture?.name + "]").ToList();
    }

    /// <summary>
    /// Regex.Escape makes the line match literally, so dots and brackets in it are not read as
    /// patterns. The whole output written so far is searched each time.
    /// </summary>
    private static int Count(string logLine)
    {
        return Regex.Matches(TestGame.Output.ToString(), Regex.Escape(logLine)).Count;
    }

    [Fact]
    public void ReachingAnItemsNumberAwardsItsAchievementOnceAndOpensItsStyleItem()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        GameManager.IncrementAccumulatedProperty("throwingstar", 8);
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 1));
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 2));
        // The wait lets both stars, one and two units along z from the snake, be reached before
        // the checks.
        Host.Wait(0.6f);

        Assert.True(ProfileManager.GetCurrentProfile().HasAchievement("snake_city"));
        Assert.Contains("achievement:snake_city", File.ReadAllText(Path.Combine(Application.persistentDataPath, "profiles.json")));
        Assert.Contains("Achievement awarded!: City snake unlocked [achievements/snake_city]", Notifications());
        // One submission each shows the award is sent once, not again for the later star.
        Assert.Equal(1, Count("OpenFeint: achievement 1201004 submitted"));
        Assert.Equal(1, Count("Flurry: event ACHIEVEMENT NAME=snake_city"));

        // The award must also unlock City Snake on the style screen, and choosing it sets
        // snake-skin to city.
        TestGame.DieAndWaitForMenu();
        Host.Click("Plane_NextLevel_Home");
        Host.Click("Button_Style");
        Host.Wait(2);
        Host.Click("Plane_Style_ButtonSnake");
        Host.Click("City Snake");
        Assert.Equal("city", ProfileManager.GetCurrentProfile().GetProfileProperty("snake-skin"));
    }

    [Fact]
    public void LevelStartShowsTheAchievementsWithinReach()
    {
        TestGame.Start();
        TestGame.StartLevelFromMenu();
        Assert.Empty(Notifications());

        // With 1800 points, "200 more" means level_city's goal is 2000. Nine tracksuits leave one
        // to go.
        ProfileManager.GetCurrentProfile().SetProfileProperty("score", 1800);
        GameManager.IncrementAccumulatedProperty("tracksuit", 9);
        GameManager.RestartLevel();
        Host.Wait(0.1f);
        List<string> shown = Notifications();
        Assert.Contains("Achievement Close...: Earn 200 more points [achievements/level_city]", shown);
        Assert.Contains("Achievement Close...: Collect 1 more\ntracksuits [achievements/snake_afro]", shown);
        // The two hints stand at heights 4 and 3, one unit apart, rather than overlapping.
        float[] heights = UnityEngine.Object.FindObjectsOfType(typeof(Notification)).Cast<Notification>()
            .Select(n => n.Position.y).OrderByDescending(y => y).ToArray();
        Assert.Equal(new[] { 4f, 3f }, heights);
        Host.Wait(6.5f);
        Assert.Empty(Notifications());
    }

    [Fact]
    public void BeatingTheHighScoreShowsOnce()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        // The score passes 20 on its way to 45 over three stars, yet only one New High Score
        // notification may appear.
        ProfileManager.GetCurrentProfile().SetHighScore(20);
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 1));
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 2));
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 3));
        Host.Wait(1);
        Assert.Equal(45, GameManager.Instance.CurrentScore);
        Assert.Single(Notifications(), n => n.StartsWith("New High Score!"));
    }

    [Fact]
    public void LevelEndAndTheAboutScreenReachAnalyticsAndTheLogIsOnScreen()
    {
        TestGame.Start();
        Host.Click("Button_AboutUs");
        Assert.Equal(1, Count("Flurry: event NAVIGATE_ABOUTUS"));
        Host.Wait(2);
        // After the wait, the logged line also shows on the InfoRenderer's GUIText.
        Assert.Contains("Flurry: event NAVIGATE_ABOUTUS", GameObject.Find("InfoRenderer").GetComponent<GUIText>().text);
        Host.Click("Plane_AboutUs_Back");
        Host.Wait(2);

        // Sessions may have started earlier, so only the increase of one is checked.
        int opened = Count("Flurry: session started");
        TestGame.StartLevelFromMenu();
        Assert.Equal(opened + 1, Count("Flurry: session started"));
        TestGame.ClearLevel();
        // German culture writes decimals with a comma, and the regex below needs a dot. The
        // finally restores the thread's culture for later tests.
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            TestGame.DieAndWaitForMenu();
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
        Assert.Matches(@"Flurry: event LEVEL_FAILED DURATION=\d+\.\d+ LEVEL=0", TestGame.Output.ToString());
        Assert.Equal(1, Count("Flurry: event LEVEL_COMPLETED"));
        Assert.Contains("Flurry: event LEVEL_COMPLETED", GameObject.Find("InfoRenderer").GetComponent<GUIText>().text);
    }

    /// <summary>
    /// A minimal level-dependent achievement bound to level 1 and with no listeners, so only its
    /// survival on the current level is tested.
    /// </summary>
    private class CityOnlyAchievement : AAchievement
    {
        protected override string AchievementName { get { return "city-only"; } }
        protected override bool LevelDependent { get { return true; } }
        protected override int Level { get { return 1; } }
        protected override void RegisterListeners() { }
        protected override void UnregisterListeners() { }
    }

    [Theory]
    [InlineData("City", true)]
    [InlineData("Grass", false)]
    public void LevelDependentAchievementStaysOnlyOnItsLevel(string level, bool stays)
    {
        TestGame.StartLevel(level);
        CityOnlyAchievement achievement = null;
        Engine.Setup(() => achievement = Build.Obj("Rules", null, 0, 0, 0).AddComponent<CityOnlyAchievement>());
        // Two frames let the component start and let a scheduled Destroy take effect.
        Engine.Frame();
        Engine.Frame();
        // A destroyed component compares equal to null through Object's operator, so City keeps it
        // and Grass removes it.
        Assert.Equal(stays, achievement != null);
    }

    [Fact]
    public void MappingIgnoresCaseAndGivesZeroForUnknownNames()
    {
        // Case is ignored, and unknown or null names give 0 rather than throwing.
        Assert.Equal(1201002, AchievementMapping.GetId("TRAIL_Fire"));
        Assert.Equal(0, AchievementMapping.GetId("trail_moon"));
        Assert.Equal(0, AchievementMapping.GetId(null));
    }

    private static void AddAccumulatedPointsAchievement(params AchievementItem[] items)
    {
        Engine.Setup(() => Build.Obj("Rules", null, 0, 0, 0).AddComponent<AccumulatedPointsAchievement>()
            .Set("_items", items.ToList()));
        Engine.Frame();
    }

    private static AchievementItem Item(int required, string name, string property = "")
    {
        // An empty property name leaves the item counting score, as the last test shows.
        return Build.Data<AchievementItem>("_numberRequired", required, "_achievementName", name,
            "_achievementDescription", name, "_propertyName", property);
    }

    [Fact]
    public void OwnedItemsAreDroppedAndEqualThresholdsAwardTogether()
    {
        TestGame.Start();
        ProfileManager.GetCurrentProfile().SetProfileProperty("score", 90);
        TestGame.StartLevelFromMenu();
        TestGame.ClearLevel();
        // Without the level's own Achievements object, only the added items can award or notify.
        UnityEngine.Object.Destroy(GameObject.Find("Achievements"));
        ProfileManager.GetCurrentProfile().AddAchievement("owned");
        // The owned item at 95 is dropped, so the nearest goal is 100, and with score 90 the hint
        // reads 10 more points.
        AddAccumulatedPointsAchievement(Item(95, "owned"), Item(100, "first"), Item(100, "second"));
        Assert.Contains(Notifications(), n => n.StartsWith("Achievement Close...: Earn 10 more points"));

        // Passing 100 awards both items with that threshold together, each with its own
        // notification.
        GameManager.Instance.AddScore(40);
        Assert.True(ProfileManager.GetCurrentProfile().HasAchievement("first"));
        Assert.True(ProfileManager.GetCurrentProfile().HasAchievement("second"));
        Assert.Equal(2, Notifications().Count(n => n.StartsWith("Achievement awarded!")));
    }

    [Fact]
    public void PropertyItemsCountTheirPropertyNotTheScore()
    {
        TestGame.StartLevel();
        TestGame.ClearLevel();
        UnityEngine.Object.Destroy(GameObject.Find("Achievements"));
        // by-tracksuit counts the tracksuit property, so the 10 points award only by-score.
        AddAccumulatedPointsAchievement(Item(1, "by-tracksuit", "tracksuit"), Item(5, "by-score"));

        GameManager.Instance.AddScore(10);
        Assert.True(ProfileManager.GetCurrentProfile().HasAchievement("by-score"));
        Assert.False(ProfileManager.GetCurrentProfile().HasAchievement("by-tracksuit"));
        GameManager.IncrementAccumulatedProperty("tracksuit", 1);
        GameManager.Instance.AddScore(10);
        Assert.True(ProfileManager.GetCurrentProfile().HasAchievement("by-tracksuit"));
    }
}
