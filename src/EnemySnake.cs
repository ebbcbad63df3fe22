using UnityEngine;

/// <summary>
/// A computer snake that steers toward the player. It tells GameManager when it spawns and dies;
/// running into the player's body or head (or meeting the player with super powers) beats it.
/// </summary>
public class EnemySnake : ASnake
{
	/// <summary>
	/// Set while a collision with the player's body or head is handled, so Die knows the cause.
	/// </summary>
	private bool _hitPlayer;

	protected override float GetInitialSpeed()
	{
		return GameManager.Instance.LevelParameters.GetEnemySpeed(GameManager.LevelNumber, GameManager.Difficulty);
	}

	protected override float GetInitialLength()
	{
		return GameManager.Instance.LevelParameters.GetEnemyLength(GameManager.LevelNumber, GameManager.Difficulty);
	}

	protected override ISteeringModule GetSteeringModule()
	{
		return new EnemySteeringModule(OwnTransform,
			GameManager.Instance.LevelParameters.GetEnemyReactionTime(GameManager.LevelNumber, GameManager.Difficulty));
	}

	protected override void Start()
	{
		base.Start();
		GameManager.Instance.OnEnemySpawn(this);
	}

	public override void OnCollision(IGameItem collidedObject)
	{
		SnakeSegment segment = collidedObject as SnakeSegment;
		_hitPlayer = (segment != null && segment.BelongsTo is Snake) || collidedObject is Snake;
		base.OnCollision(collidedObject);
		_hitPlayer = false;
	}

	protected override void Die()
	{
		base.Die();
		GameManager.Instance.OnEnemyDeath(this);
		if (_hitPlayer)
			GameManager.Instance.OnEnemyCollidedWithPlayer();
	}
}
