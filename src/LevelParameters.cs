using UnityEngine;

/// <summary>
/// The level tuning each level scene hands to GameManager: plain values that grow with the level
/// number and the difficulty, and one pickup for every 40 square units.
/// </summary>
public class LevelParameters : ALevelParameters
{
	private const float AreaPerPickup = 40f;

	public override float GetPlayerLength(int level, Difficulty difficulty)
	{
		return 3f + level;
	}

	public override float GetEnemyLength(int level, Difficulty difficulty)
	{
		return 2f + level + (int)difficulty;
	}

	public override float GetPlayerSpeed(int level, Difficulty difficulty)
	{
		return 3f + 0.5f * level + 0.5f * (int)difficulty;
	}

	public override int GetNumberOfPickups(float gameArea)
	{
		return Mathf.RoundToInt(gameArea / AreaPerPickup);
	}

	public override float GetEnemySpeed(int level, Difficulty difficulty)
	{
		return 2.5f + 0.5f * level + 0.5f * (int)difficulty;
	}

	public override float GetEnemyReactionTime(int level, Difficulty difficulty)
	{
		return 1.2f - 0.2f * level - 0.2f * (int)difficulty;
	}

	public override int GetMaxNumberOfSpawnedEnemies(int level, Difficulty difficulty)
	{
		return 1 + level + (int)difficulty;
	}

	public override float GetSpawnRate(int level, Difficulty difficulty)
	{
		return 0.1f + 0.05f * (level + (int)difficulty);
	}
}
