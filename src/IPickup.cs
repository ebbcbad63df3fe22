/*
 * A collidable item that reacts through OnPickup to a snake collecting it.
 */
using UnityEngine;

public interface IPickup : IGameItem
{
	void OnPickup(ASnake snake);
}
