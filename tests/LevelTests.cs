/*
 * Covers the player's side of a level: the starting layout, swipe and tap steering, camera follow,
 * pickups and their timed effects, freezes, pickup despawning, and deaths by bounds, obstacles and
 * the snake's own body. It also covers the end-of-level and pause menus together with the saved
 * profile, the HUD and the audio. Tests start a level through TestGame (by default the small grass
 * scene) and clear it when they need a controlled field. They then place pickups next to the head
 * and advance time with Host.Wait. Results are read from components, GameManager and profile
 * state, texture names, and the profiles.json file under Unity's persistent data path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Sums the straight length of every SnakeSegment owned by the player, each measured from Start
    /// to End, so a body bent at a corner adds the pieces before and after it.
    /// </summary>
    private static float BodyLength()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(SnakeSegment)).Cast<SnakeSegment>()
            .Where(s => s.BelongsTo is Snake).Sum(s => Vector3.Distance(s.Start.position, s.End.position));
    }

    [Fact]
    public void LevelStartsWithPickupsInsideAndThePlayerSpawned()
    {
        Snake snake = TestGame.StartLevel();
        GameManager game = GameManager.Instance;

        Assert.Equal("GrassSmall", TestGame.Scene);
        Assert.Equal(new Rect(0, 0, 16, 24), game.GameBounds);
        APickup[] pickups = UnityEngine.Object.FindObjectsOfType(typeof(APickup)).Cast<APickup>().ToArray();
        // One pickup for every 40 square units of the 16 by 24 level.
        Assert.Equal(10, pickups.Length);
        Assert.All(pickups, p => Assert.True(game.GameBounds.Contains(new Vector2(p.transform.position.x, p.transform.position.z))));
        Assert.NotNull(snake);
        Assert.Equal(8f, snake.transform.position.x, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SwipeTurnsAndTheBodyFollowsAtItsLength()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        Host.Wait(1.5f);
        // Swipe(100, 10) is mostly horizontal, so the small vertical part does not stop the turn
        // to Right.
        TestGame.Swipe(100, 10);
        Assert.Equal(MovementDirection.Right, snake.Direction);
        Host.Wait(0.5f);

        // Just after the turn the body is two segments, one on each side of the corner, and their
        // total still equals CurrentLength to one decimal.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(SnakeSegment)).Length);
        Assert.Equal(snake.CurrentLength, BodyLength(), 1);
        Host.Wait(1.5f);
        // Once the tail has passed the corner, only one segment remains.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(SnakeSegment)));
        Assert.Equal(snake.CurrentLength, BodyLength(), 1);
    }

    [Fact]
    public void TapTurnsTowardTheTappedPointFromTheHead()
    {
        Snake snake = TestGame.StartLevel(control: "tap");
        TestGame.ClearLevel();
        // Taps are placed relative to the head's screen point. 80 left and 20 up reads as Left
        // because the horizontal offset is larger.
        Vector3 head = Camera.main.WorldToScreenPoint(snake.transform.position);
        Host.Mouse(head.x - 80, head.y + 20, true);
        Host.Execute("release");
        Assert.Equal(MovementDirection.Left, snake.Direction);

        // A second tap falls in the turn block; the next press after it is a new tap.
        Host.Mouse(head.x, head.y + 80, true);
        Host.Execute("release");
        // The head's screen point is read again after the wait, since the snake has moved.
        Host.Wait(0.1f);
        head = Camera.main.WorldToScreenPoint(snake.transform.position);
        // 20 right and 80 up is mostly vertical, so this new tap turns the snake Up.
        Host.Mouse(head.x + 20, head.y + 80, true);
        Host.Execute("release");
        Assert.Equal(MovementDirection.Up, snake.Direction);
    }

    [Fact]
    public void CameraFollowsTheSnakeInsideTheLevel()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        Host.Wait(1);
        Vector3 camera = Camera.main.transform.position;
        // Inside the level the camera sits over the head in x and z.
        Assert.Equal(snake.transform.position.x, camera.x, 3);
        Assert.Equal(snake.transform.position.z, camera.z, 3);

        TestGame.Swipe(-100, 0);
        Host.Wait(1.5f);
        // Moving left, the camera x is expected to stop at 5 * 2 / 3, about 3.333, while the snake
        // carries on past it.
        Assert.Equal(5 * 2f / 3f, Camera.main.transform.position.x, 3);
        Assert.True(snake.transform.position.x < Camera.main.transform.position.x);
    }

    [Fact]
    public void ReverseIsIgnoredAndTrainTracksBlockSteering()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        Host.Wait(0.5f);
        // Swipe(0, -100) asks for Down while moving Up, the reverse, so the direction stays Up.
        TestGame.Swipe(0, -100);
        Assert.Equal(MovementDirection.Up, snake.Direction);

        // With TrainTracks taken 1 unit ahead, a right swipe is refused; 1.5 later the same swipe
        // turns the snake.
        TestGame.Place<TrainTracks>(snake.transform.position + new Vector3(0, 0, 1));
        Host.Wait(0.2f);
        TestGame.Swipe(100, 0);
        Assert.Equal(MovementDirection.Up, snake.Direction);
        Host.Wait(1.5f);
        TestGame.Swipe(100, 0);
        Assert.Equal(MovementDirection.Right, snake.Direction);
    }

    [Fact]
    public void InversionTurnsTheOtherWay()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        // One unit of mushroom time inverts the controls, so a right swipe turns Left.
        snake.AddMushroomTime(1);
        TestGame.Swipe(100, 0);
        Assert.Equal(MovementDirection.Left, snake.Direction);
        Host.Wait(1.2f);
        // After 1.2 the mushroom time of 1 has run out, so an up swipe turns Up, not Down.
        TestGame.Swipe(0, 100);
        Assert.Equal(MovementDirection.Up, snake.Direction);
    }

    [Fact]
    public void PickupsScoreWithTheDifficultyFactorAndCountInTheProfile()
    {
        Snake snake = TestGame.StartLevel(difficulty: Difficulty.Hard);
        TestGame.ClearLevel();
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 1));
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 2));
        Host.Wait(0.6f);

        // Each star is worth 20 at Hard, against 15 in the default-difficulty tests below.
        Assert.Equal(2 * 20, GameManager.Instance.CurrentScore);
        Assert.Equal(2, GameManager.GetAccumulatedProperty("throwingstar"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(APickup)));
        // Each pickup plays the bite clip once; plays are counted by clip name.
        Assert.Equal(2, SoundManager.Instance.audio.Played.Count(c => c.name == "bite"));
    }

    [Fact]
    public void ThrowingStarGivesTheNinjaSkinAndLayer()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 1));
        Host.Wait(0.3f);

        // The star puts the player on the Ninja layer with the stealth head texture. After
        // TestGame.Circle(6), both are back to layer 0 and the garden head.
        Assert.Equal(LayerMask.NameToLayer("Ninja"), snake.gameObject.layer);
        Assert.Equal("stealth-head", snake.renderer.material.mainTexture.name);
        TestGame.Circle(6);
        Assert.Equal(0, snake.gameObject.layer);
        Assert.Equal("garden-head", snake.renderer.material.mainTexture.name);
    }

    [Fact]
    public void TracksuitSpeedsUpForAWhile()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        float speed = snake.Speed;
        TestGame.Place<Tracksuit>(snake.transform.position + new Vector3(0, 0, 1));
        Host.Wait(0.3f);

        // The Tracksuit adds 0.5 to Speed and raises the music pitch to 1.1, without playing the
        // bite sound.
        Assert.Equal(speed + 0.5f, snake.Speed, 3);
        Assert.Equal(1.1f, TestGame.Find<MusicManager>().audio.pitch, 3);
        Assert.DoesNotContain(SoundManager.Instance.audio.Played, c => c.name == "bite");
        // The level is paused before the 10-unit wait, yet Speed still returns to its start value.
        GameManager.Instance.Pause();
        Host.Wait(10);
        Assert.Equal(speed, snake.Speed, 3);
    }

    [Fact]
    public void AFreezeHoldsUntilTheLongestOfOverlappingFreezesEnds()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        // A freeze of 0.5, then after 0.2 a freeze of 2, which lasts until 2.2. At 1.2, past the
        // first freeze's end, the head has not moved. At 2.7 it has.
        snake.Freeze(0.5f);
        Host.Wait(0.2f);
        snake.Freeze(2);
        Vector3 held = snake.transform.position;
        Host.Wait(1);
        Assert.Equal(held, snake.transform.position);
        Host.Wait(1.5f);
        Assert.NotEqual(held, snake.transform.position);
    }

    [Fact]
    public void VintageCameraSwitchesSepiaAndNoiseOnFor4Seconds()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        TestGame.Place<VintageCamera>(snake.transform.position + new Vector3(0, 0, 1));
        Host.Wait(0.3f);
        Assert.True(Camera.main.GetComponent<SepiaToneEffect>().enabled);
        Assert.True(Camera.main.GetComponent<NoiseEffect>().enabled);
        // Both camera effects are off again 4 later, 4.3 after the camera was placed.
        Host.Wait(4);
        Assert.False(Camera.main.GetComponent<SepiaToneEffect>().enabled);
        Assert.False(Camera.main.GetComponent<NoiseEffect>().enabled);
    }

    [Fact]
    public void PickupLeftTooLongDespawnsAndIsReplaced()
    {
        Snake snake = TestGame.StartLevel();
        // The player is removed and enemy spawning switched off, so only the pickup lifetime can
        // remove pickups.
        UnityEngine.Object.Destroy(snake.gameObject);
        TestGame.Find<EnemySpawn>().enabled = false;
        APickup[] before = UnityEngine.Object.FindObjectsOfType(typeof(APickup)).Cast<APickup>().ToArray();
        Host.Wait(GameManager.PickupLifetime + 0.2f);
        APickup[] after = UnityEngine.Object.FindObjectsOfType(typeof(APickup)).Cast<APickup>().ToArray();
        Assert.Equal(before.Length, after.Length);
        // Every original pickup is destroyed (null through Unity's ==) while the count is
        // unchanged, so each one has been replaced.
        Assert.All(before, p => Assert.True(p == null));
    }

    [Fact]
    public void LeavingTheBoundsKillsAndTheNextLevelMenuFollows()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        Host.Wait(0.5f);
        TestGame.Swipe(-100, 0);
        // After leaving the bounds the game pauses and records a player death, but the next-level
        // menu does not show until a further wait.
        Host.Wait(2.5f);
        Assert.True(GameManager.Instance.Paused);
        Assert.Equal(1, GameManager.GetAccumulatedProperty("player-death"));
        Assert.Null(TestGame.Find<NextLevelMenu>());

        Host.Wait(3);
        // By then the player object is destroyed. The menu shows this run's score of 0, multiplier
        // 1 and no beaten enemies, and the HUD root is gone.
        Assert.True(snake == null);
        NextLevelMenu menu = TestGame.Find<NextLevelMenu>();
        Assert.NotNull(menu);
        Assert.Equal("0", GameObject.Find("Score").GetComponent<TextMesh>().text);
        Assert.Equal("1", GameObject.Find("Multiplier").GetComponent<TextMesh>().text);
        Assert.Equal("0", GameObject.Find("EnemiesBeaten").GetComponent<TextMesh>().text);
        Assert.False(GameObject.Find("HUDRoot") != null);
    }

    [Fact]
    public void ObstacleKills()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        // The level's own Obstacle is moved 1 unit ahead of the head rather than a new one being
        // placed.
        GameObject.Find("Obstacle").transform.position = snake.transform.position + new Vector3(0, 0, 1);
        Host.Wait(0.5f);
        Assert.True(GameManager.Instance.Paused);
    }

    [Fact]
    public void RunningIntoItsOwnBodyKills()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        // The extra length of 10 lets the right, down, left turns bring the head back into its own
        // body.
        snake.ModifyLength(10);
        Host.Wait(2.5f);
        TestGame.Swipe(100, 0);
        Host.Wait(0.3f);
        TestGame.Swipe(0, -100);
        Host.Wait(0.3f);
        TestGame.Swipe(-100, 0);
        Host.Wait(0.5f);
        Assert.True(GameManager.Instance.Paused);
    }

    [Fact]
    public void ScoreAndHighScoreAreKeptAndRetryAndHomeWork()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 1));
        Host.Wait(0.5f);
        // The star scores 15 at the default difficulty, and the menu text, the profile's high
        // score and the accumulated points all become 15.
        TestGame.DieAndWaitForMenu();
        Assert.Equal("15", GameObject.Find("HighScore").GetComponent<TextMesh>().text);
        Assert.Equal(15, ProfileManager.GetCurrentProfile().GetHighScore());
        Assert.Equal(15, GameManager.GetAccumulatedPoints());

        // Retry reloads the same scene with CurrentScore reset, while TotalScore keeps the 15.
        Host.Click("Plane_NextLevel_Retry");
        Assert.Equal("GrassSmall", TestGame.Scene);
        Assert.Equal(0, GameManager.Instance.CurrentScore);
        Assert.Equal(15, GameManager.Instance.TotalScore);
        // The new player's body is drawn at full alpha.
        Assert.Equal(1f, TestGame.BodyColor(TestGame.Find<Snake>()).a);

        TestGame.DieAndWaitForMenu();
        Host.Click("Plane_NextLevel_Home");
        Assert.Equal("MainMenu", TestGame.Scene);
        // Going home writes the profile to profiles.json, with the high score stored as a string.
        Assert.Contains("\"high-score\":\"15\"", System.IO.File.ReadAllText(
            System.IO.Path.Combine(Application.persistentDataPath, "profiles.json")));
    }

    [Fact]
    public void EscapePausesIntoTheInGameMenuWhoseRetryAndQuitWork()
    {
        Snake snake = TestGame.StartLevel(control: "tap");
        // Escape pauses the level, and the head stays in place through a 1-unit wait.
        Host.Execute("key Escape");
        Assert.True(GameManager.Instance.Paused);
        Vector3 position = snake.transform.position;
        Host.Wait(1);
        Assert.Equal(position, snake.transform.position);

        // Retry from the pause menu reloads the scene unpaused, with no engine errors logged.
        Host.Click("Plane_GameOverRetry");
        Assert.Equal("GrassSmall", TestGame.Scene);
        Assert.False(GameManager.Instance.Paused);
        Assert.Empty(Engine.Errors);

        Host.Execute("key Escape");
        Host.Click("Plane_GameOverQuit");
        Assert.Equal("MainMenu", TestGame.Scene);
    }

    [Fact]
    public void HudShowsScoreHighScoreAndMultiplierAndFlashesOnScore()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        // With a high score of 40 and the multiplier raised by 1, the HUD shows the star's 15
        // doubled to 30, the stored 40 and 2x.
        ProfileManager.GetCurrentProfile().SetHighScore(40);
        GameManager.Instance.AddMultiplier(1);
        TestGame.Place<ThrowingStar>(snake.transform.position + new Vector3(0, 0, 1));
        Host.Wait(0.2f);

        Assert.Equal("30", GameObject.Find("HUD_Score").GetComponent<GUIText>().text);
        Assert.Equal("High Score: 40", GameObject.Find("HUD_HighScore").GetComponent<GUIText>().text);
        Assert.Equal("2x", GameObject.Find("HUD_Multiplier").GetComponent<GUIText>().text);
        // The score text flashes a colour other than white and is white again 0.6 later.
        Assert.NotEqual(Color.white, GameObject.Find("HUD_Score").GetComponent<GUIText>().material.color);
        Host.Wait(0.6f);
        Assert.Equal(Color.white, GameObject.Find("HUD_Score").GetComponent<GUIText>().material.color);
    }

    [Fact]
    public void SoundEffectsPlayAtTheSavedVolume()
    {
        TestGame.Start();
        // The volume is set after the menu starts and before the level loads, so the level's sound
        // manager picks it up from the profile.
        ProfileManager.GetCurrentProfile().SetProfileProperty("volume-sfx", 0.25f);
        TestGame.StartLevelFromMenu();
        Assert.Equal(0.25f, SoundManager.Instance.audio.volume);
    }

    [Fact]
    public void MusicFadesAtTheEndAndGoesOnFromItsPlaceAfterRetry()
    {
        TestGame.StartLevel();
        TestGame.ClearLevel();
        AudioSource music = TestGame.Find<MusicManager>().audio;
        // The level's music starts at volume 0.75; its position is moved to 42 to check it is
        // kept.
        Assert.Equal(0.75f, music.volume, 3);
        music.time = 42;
        TestGame.DieAndWaitForMenu();
        Host.Wait(1);
        // One unit after the menu appears, the music has faded to 0.
        Assert.Equal(0f, music.volume);

        Host.Click("Plane_NextLevel_Retry");
        AudioSource replayed = TestGame.Find<MusicManager>().audio;
        Host.Wait(0.1f);
        // After Retry, the music found in the new scene goes on from 42 instead of starting over,
        // and it is playing.
        Assert.Equal(42f, replayed.time);
        Assert.True(replayed.isPlaying);
    }
}
