using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns enemies at free points of the level, at the level's spawn rate, while fewer than its
/// maximum are alive.
/// </summary>
public class EnemySpawn : MonoBehaviour
{
	/// <summary>
	/// Distance kept from the level's edges.
	/// </summary>
	private const float Margin = 3f;

	[SerializeField]
	private GameObject _enemyPrefab;

	private readonly List<GameObject> _enemies = new List<GameObject>();
	private float _spawnProgress;

	private void Update()
	{
		GameManager game = GameManager.Instance;
		if (game.Paused)
			return;

		_enemies.RemoveAll(enemy => enemy == null);
		if (_enemies.Count >= game.LevelParameters.GetMaxNumberOfSpawnedEnemies(GameManager.LevelNumber, GameManager.Difficulty))
		{
			_spawnProgress = 0;
			return;
		}

		_spawnProgress += game.LevelParameters.GetSpawnRate(GameManager.LevelNumber, GameManager.Difficulty) * Time.deltaTime;
		if (_spawnProgress >= 1)
		{
			_spawnProgress = 0;
			Vector3 point = PickupManager.GetFreePoint(game.GameBounds, Margin);
			_enemies.Add(Instantiate(_enemyPrefab, point, Quaternion.identity) as GameObject);
		}
	}
}
