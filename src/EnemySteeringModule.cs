using UnityEngine;

/// <summary>
/// Every reaction time, turns an enemy toward the player's head along the main axis, or along the
/// other axis when the main one would reverse it. With no player it keeps going.
/// </summary>
public class EnemySteeringModule : ASteeringModule
{
	private readonly Transform _snake;
	private readonly float _reactionTime;
	private float _nextReaction;

	public EnemySteeringModule(Transform snake, float reactionTime)
	{
		_snake = snake;
		_reactionTime = reactionTime;
		_nextReaction = Time.time + reactionTime;
	}

	public override MovementDirection GetNextMovementDirection(MovementDirection currentDirection)
	{
		if (Time.time < _nextReaction)
			return currentDirection;
		_nextReaction = Time.time + _reactionTime;

		Snake player = Object.FindObjectOfType(typeof(Snake)) as Snake;
		if (player == null)
			return currentDirection;

		Vector3 toPlayer = player.transform.position - _snake.position;
		MovementDirection alongX = toPlayer.x > 0 ? MovementDirection.Right : MovementDirection.Left;
		MovementDirection alongZ = toPlayer.z > 0 ? MovementDirection.Up : MovementDirection.Down;
		bool xIsMain = Mathf.Abs(toPlayer.x) > Mathf.Abs(toPlayer.z);
		MovementDirection next = xIsMain ? alongX : alongZ;
		if (next == RotateDirection(currentDirection, 2))
			next = xIsMain ? alongZ : alongX;

		next = GetDirectionAfterInversion(next, next != currentDirection);
		if (next == RotateDirection(currentDirection, 2))
			return currentDirection;

		return GetDirectionForNoSteering(next, currentDirection);
	}
}
