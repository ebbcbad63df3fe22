/*
 * Contract for a moving snake: piece textures, next direction, move and collision callbacks, and
 * steering.
 */
using UnityEngine;

public interface ICharacter : ICharacterPart
{
	Texture2D BodyTexture { get; }

	Texture2D CornerTexture { get; }

	Texture2D TailTexture { get; }

	MovementDirection NextDirection { get; }

	void OnMove();

	void OnCollision(IGameItem collisionObject);

	ISteeringModule SteeringModule { get; }
}
