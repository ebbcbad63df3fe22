/*
 * Steering contract: picks the next direction from the current one and accepts timed no-steering
 * and inversion periods.
 */
using UnityEngine;

public interface ISteeringModule
{
	MovementDirection GetNextMovementDirection(MovementDirection currentDirection);
	void AddNoSteeringTime(float time);
	void AddInversionTime(float time);
	void Update(float deltaTime);

	bool IsInverted { get; }
}
