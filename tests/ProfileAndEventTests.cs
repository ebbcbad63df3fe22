/*
 * Tests the game's profile persistence, high-score rule and event dispatch. The first test changes
 * settings and profile values, saves them, and expects them to come back after a fresh load under
 * a different culture. The event tests check that handlers run only for their own event type and
 * can be removed by an equal delegate. They also check that a handler can remove itself while the
 * event is being fired.
 */
using System.Globalization;
using System.Threading;
using Xunit;

public class ProfileAndEventTests
{
    [Fact]
    public void SettingsAndProfileSurviveASaveAndAFreshLoad()
    {
        TestGame.Start();
        GameManager.SetDifficulty(Difficulty.Hard);
        GameManager.SetLevelSize(LevelSize.Large);
        GameManager.SetLevelType("neon");
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // German formatting uses a comma as the decimal separator, so saving 0.25 under this
        // culture checks that the float survives the round trip.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        ProfileManager.GetCurrentProfile().SetProfileProperty("volume-sfx", 0.25f);
        ProfileManager.GetCurrentProfile().AddAchievement("trail_fire");
        ProfileManager.SaveProfiles();
        TestGame.ForgetLoadedProfiles();

        try
        {
            Assert.Equal(Difficulty.Hard, GameManager.GetDifficulty());
            Assert.Equal(LevelSize.Large, GameManager.GetLevelSize());
            // The type was set as lowercase "neon" and is expected back as "Neon".
            Assert.Equal("Neon", GameManager.GetLevelType());
            Profile profile = ProfileManager.GetCurrentProfile();
            Assert.Equal(0.25f, profile.GetProfilePropertyAsFloat("volume-sfx", 0));
            Assert.True(profile.HasAchievement("trail_fire"));
            Assert.Equal(new[] { "trail_fire" }, profile.GetAchievements());
        }
        finally
        {
            // Restores the culture so later tests on this thread run with their usual formatting.
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void HighScoreKeepsTheHighestAndOnlyABetterScoreBeatsIt()
    {
        Profile profile = new Profile();
        profile.SetHighScore(50);
        // A lower score must not replace the stored 50.
        profile.SetHighScore(30);
        Assert.Equal(50, profile.GetHighScore());
        // An equal score doesn't count as a new high score; only 51 or more does.
        Assert.False(profile.IsHighScore(50));
        Assert.True(profile.IsHighScore(51));
    }

    /// <summary>
    /// xUnit creates a new class instance for each test, so this count starts at 0.
    /// </summary>
    private int _received;

    private void OnScore(EventMessage message)
    {
        _received++;
    }

    [Fact]
    public void EventReachesTheHandlersOfItsTypeUntilUnregisteredByANewDelegate()
    {
        EventManager.Register("test-score", new EventManager.EventHandler(OnScore));
        EventManager.Fire(new EventMessage("test-score", "test"));
        EventManager.Fire(new EventMessage("test-other", "test"));
        Assert.Equal(1, _received);

        // C# delegates are equal when their target and method match, so this new delegate removes
        // the handler registered earlier.
        EventManager.Unregister("test-score", new EventManager.EventHandler(OnScore));
        EventManager.Fire(new EventMessage("test-score", "test"));
        Assert.Equal(1, _received);
    }

    [Fact]
    public void HandlerMayUnregisterItselfWhileTheEventIsFired()
    {
        int later = 0;
        EventManager.EventHandler once = null;
        once = message => EventManager.Unregister("test-once", once);
        EventManager.Register("test-once", once);
        EventManager.Register("test-once", message => later++);
        EventMessage fired = new EventMessage("test-once", "test");
        fired["value"] = 3;

        EventManager.Fire(fired);
        EventManager.Fire(fired);
        // Both fires reach this handler, so a handler that removes itself mid-dispatch doesn't
        // stop the others.
        Assert.Equal(2, later);
        Assert.Equal(3, fired["value"]);
        // A key that was never set reads as null.
        Assert.Null(fired["absent"]);
    }
}
