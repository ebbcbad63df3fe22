using UnityEngine;

/// <summary>
/// Per-level tuning source; each value depends on level number and difficulty, except the pickup
/// count, which depends on area.
/// </summary>
public abstract class ALevelParameters:MonoBehaviour
{
    /// <summary>
    /// Returns the player length to be used by the player algorithm according to level and difficulty
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="difficulty">The difficulty.</param>
    /// <returns></returns>
    public abstract float GetPlayerLength(int level, Difficulty difficulty);

    /// <summary>
    /// Returns the enemy length to be used by the enemy algorithm according to level and difficulty
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="difficulty">The difficulty.</param>
    /// <returns></returns>
    public abstract float GetEnemyLength(int level, Difficulty difficulty);

    /// <summary>
    /// Gets the player speed.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="difficulty">The difficulty.</param>
    /// <returns></returns>
    public abstract float GetPlayerSpeed(int level, Difficulty difficulty);

    /// <summary>
    /// Gets the number of pickups to spawn according to the specific area of the area.
    /// surface to make sure to have constant density anyway.
    /// </summary>
    /// <param name="gameArea">The game area.</param>
    public abstract int GetNumberOfPickups(float gameArea);

    /// <summary>
    /// Uses the collider's horizontal footprint (x by z); e.g. bounds 10 by 8 give an area of 80,
    /// with height ignored.
    /// </summary>
    public int GetNumberOfPickups(Collider col)
    {
        return GetNumberOfPickups(col.bounds.size.x*col.bounds.size.z);
    }

    /// <summary>
    /// Gets the enemy speed.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="difficulty">The difficulty.</param>
    public abstract float GetEnemySpeed(int level, Difficulty difficulty);

    /// <summary>
    /// Gets the time of the enemies reaction.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="difficulty">The difficulty.</param>
    /// <returns></returns>
    public abstract float GetEnemyReactionTime(int level, Difficulty difficulty);

    /// <summary>
    /// Gets the number of spawned enemies.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="difficulty">The difficulty.</param>
    /// <returns></returns>
    public abstract int GetMaxNumberOfSpawnedEnemies(int level, Difficulty difficulty);

    /// <summary>
    /// Gets the rate of spawning enemies (x enemies/sec).
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="difficulty">The difficulty.</param>
    /// <returns></returns>
    public abstract float GetSpawnRate(int level, Difficulty difficulty);
}
