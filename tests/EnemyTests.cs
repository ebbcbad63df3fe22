/*
 * Exercises enemy snakes in running levels: spawning up to the level's cap inside the bounds,
 * steering toward the player, taking pickups, dying at bounds and obstacles, fights with the
 * player, and the temporary white skin on the Neon level. Each test starts a level through
 * TestGame and usually clears it, so only the objects it places are present. It then advances time
 * with Host.Wait or Engine.Frame before checking components, GameManager counters and counted
 * events. Enemies are placed with the Enemy helper, which instantiates the prefab and runs one
 * frame before returning it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    private static EnemySnake Enemy(Vector3 position)
    {
        EnemySnake enemy = ((GameObject)UnityEngine.Object.Instantiate(Scenes.EnemyPrefab, position, Quaternion.identity)).GetComponent<EnemySnake>();
        Engine.Frame();
        return enemy;
    }

    private static int Alive()
    {
        // Counts every live EnemySnake in the scene, including ones a test placed itself.
        return UnityEngine.Object.FindObjectsOfType(typeof(EnemySnake)).Length;
    }

    [Fact]
    public void EnemiesAppearUpToTheMaximum()
    {
        Snake snake = TestGame.StartLevel(difficulty: Difficulty.Hard, size: LevelSize.Large);
        // The player is removed, so only the spawner changes the enemy count over the frames
        // watched.
        UnityEngine.Object.Destroy(snake.gameObject);
        int most = 0;
        HashSet<EnemySnake> seen = new HashSet<EnemySnake>();
        // Runs 900 frames. The peak count, not the final one, is compared with the cap, since the
        // count may fall and rise again in between.
        for (int frame = 0; frame < 30 * 30; frame++)
        {
            Engine.Frame();
            most = System.Math.Max(most, Alive());
            // seen.Add returns true only for an enemy not met before, so each enemy's bounds check
            // runs once, on the first frame it is found, using its x and z as the 2D point.
            foreach (EnemySnake e in UnityEngine.Object.FindObjectsOfType(typeof(EnemySnake)).Cast<EnemySnake>().Where(seen.Add))
                Assert.True(GameManager.Instance.GameBounds.Contains(new Vector2(e.transform.position.x, e.transform.position.z)));
        }
        // The expected peak comes from the level parameters for Hard, the same difficulty the
        // level was started with.
        Assert.Equal(GameManager.Instance.LevelParameters.GetMaxNumberOfSpawnedEnemies(0, Difficulty.Hard), most);
    }

    [Fact]
    public void EnemySteersTowardThePlayerButNeverIntoItsReverse()
    {
        Snake snake = TestGame.StartLevel(size: LevelSize.Large);
        TestGame.ClearLevel();
        // left starts 8 units left of the player on the same row; above starts 1 unit right and 6
        // units ahead on z.
        EnemySnake left = Enemy(snake.transform.position + new Vector3(-8, 0, 0));
        EnemySnake above = Enemy(snake.transform.position + new Vector3(1, 0, 6));
        // After 0.5 the enemy on the left is expected to head Up; after another 0.6 it turns Right
        // toward the player, while the enemy above heads Left.
        Host.Wait(0.5f);
        Assert.Equal(MovementDirection.Up, left.Direction);
        Host.Wait(0.6f);
        Assert.Equal(MovementDirection.Right, left.Direction);
        Assert.Equal(MovementDirection.Left, above.Direction);
    }

    [Fact]
    public void EnemyTakesPickupsAndDiesAtTheBoundsAndObstacles()
    {
        Snake snake = TestGame.StartLevel(size: LevelSize.Large);
        TestGame.ClearLevel();
        int deaths = 0;
        // Only enemy-death actions on the enemy event type add to the count; any other enemy
        // message adds 0.
        EventManager.Register(GameManager.EventTypeEnemy, m => deaths += m.Action == GameManager.ActionEnemyDeath ? 1 : 0);
        EnemySnake taker = Enemy(new Vector3(4, 0, 6));
        // The TrainTracks lie 1.5 units ahead of taker on z. Once taken, the test expects taker to
        // lose steering, the same block the player gets from them.
        TestGame.Place<TrainTracks>(new Vector3(4, 0, 7.5f));
        // leaver and crasher are the two enemies expected to die, which is why deaths must be 2
        // after the wait.
        EnemySnake leaver = Enemy(new Vector3(28, 0, 46.5f));
        EnemySnake crasher = Enemy(new Vector3(8, 0, 22));
        Host.Wait(0.8f);

        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(APickup)));
        Assert.False(((ASteeringModule)taker.SteeringModule).CanSteer);
        // An enemy taking a pickup adds nothing to the player's score.
        Assert.Equal(0, GameManager.Instance.CurrentScore);
        Assert.Equal(2, deaths);
        Host.Wait(3);
        // Unity's overloaded == makes a destroyed object equal null, so after 3 more the dead
        // enemies' objects are gone while taker is still alive.
        Assert.True(leaver == null && crasher == null);
        Assert.False(taker == null);
    }

    [Fact]
    public void EnemyRunningIntoThePlayersBodyIsBeaten()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        TestGame.Swipe(100, 0);
        Vector3 head = snake.transform.position;
        // The enemy starts half a unit left of and 1.5 units behind the head read after the swipe,
        // so it meets the body the player leaves behind.
        EnemySnake enemy = Enemy(head + new Vector3(-0.5f, 0, -1.5f));
        Host.Wait(0.7f);

        // A beaten enemy loses its collider; the player keeps going, so Paused stays false.
        Assert.Null(enemy.collider);
        Assert.Equal(1, GameManager.Instance.CreaturesBeaten);
        // 150 is the score expected for one enemy beaten in a level started with default settings;
        // the profile's accumulated enemies-beaten count rises too.
        Assert.Equal(150, GameManager.Instance.CurrentScore);
        Assert.Equal(1, GameManager.GetAccumulatedProperty("enemies-beaten"));
        Assert.False(GameManager.Instance.Paused);

        TestGame.DieAndWaitForMenu();
        // The end-of-level menu shows this run's beaten count as text.
        Assert.Equal("1", GameObject.Find("EnemiesBeaten").GetComponent<TextMesh>().text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HeadOnMeetingKillsBoth(bool playerMoves)
    {
        Snake snake = TestGame.StartLevel(size: LevelSize.Large);
        TestGame.ClearLevel();
        Host.Wait(2.2f);
        TestGame.Swipe(100, 0);
        // The enemy starts 7 units right of and 3 behind the head. After the wait it is expected
        // to be heading Left, straight at the player, who is moving right.
        EnemySnake enemy = Enemy(snake.transform.position + new Vector3(7, 0, -3));
        Host.Wait(1.1f);
        Assert.Equal(MovementDirection.Left, enemy.Direction);
        (playerMoves ? (ASnake)enemy : snake).Freeze(5);
        Host.Wait(1);
        Assert.True(GameManager.Instance.Paused);
        Assert.Null(enemy.collider);
        Assert.Equal(1, GameManager.Instance.CreaturesBeaten);
    }

    [Fact]
    public void PlayerWithSuperPowersKillsTheEnemyItTouches()
    {
        Snake snake = TestGame.StartLevel();
        TestGame.ClearLevel();
        // Invincibility time is expected to count as super powers.
        snake.AddInvincibilityTime(5);
        Assert.True(snake.HasSuperPowers());
        // The enemy starts 2 units ahead of the head on z, in the player's path.
        EnemySnake enemy = Enemy(snake.transform.position + new Vector3(0, 0, 2));
        Host.Wait(1);
        Assert.Null(enemy.collider);
        Assert.Equal(1, GameManager.Instance.CreaturesBeaten);
        Assert.False(GameManager.Instance.Paused);
    }

    [Fact]
    public void OnTheNeonLevelAnEnemyUnderATemporarySkinTurnsWhiteAndBack()
    {
        Snake snake = TestGame.StartLevel("Neon", size: LevelSize.Large);
        TestGame.ClearLevel();
        UnityEngine.Object.Destroy(snake.gameObject);
        EnemySnake enemy = Enemy(new Vector3(20, 0, 8));
        EnemySnake other = Enemy(new Vector3(4, 0, 8));
        // Colour and tail texture scale are captured first, so the test can check they come back
        // when the temporary skin ends.
        Color original = enemy.renderer.material.color;
        Assert.NotEqual(Color.white, original);
        // The tail renderer is read from the private field _tailRenderer.
        Renderer tail = TestGame.Field<Renderer>(enemy, "_tailRenderer");
        Vector2 tailScale = tail.sharedMaterial.mainTextureScale;
        Assert.NotEqual(Vector2.one, tailScale);
        // The ThrowingStar lies 1.5 units ahead of enemy only; other, 16 units to its left, must
        // keep its colour.
        TestGame.Place<ThrowingStar>(new Vector3(20, 0, 9.5f));
        Host.Wait(0.5f);
        Assert.Equal(Color.white, enemy.renderer.material.color);
        Assert.Equal(Color.white, TestGame.BodyColor(enemy));
        Assert.Equal(original, TestGame.BodyColor(other));
        Assert.Equal(Vector2.one, tail.sharedMaterial.mainTextureScale);
        Assert.Equal("stealth-head", enemy.renderer.material.mainTexture.name);
        // After 6 more the temporary skin has run out, and colour, tail scale and head texture
        // return to their starting values.
        Host.Wait(6);
        Assert.Equal(original, enemy.renderer.material.color);
        Assert.Equal(tailScale, tail.sharedMaterial.mainTextureScale);
        Assert.Equal("Enemy-head", enemy.renderer.material.mainTexture.name);
    }
}
