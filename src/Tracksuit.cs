/*
 * Pickup calling ModifySpeed(0.5, 10) on whichever snake collects it; the player gets no extra
 * effect and no default pickup sound.
 */
using UnityEngine;

public class Tracksuit : APickup
{
	protected override string PickupName
	{
		get { return "tracksuit"; }
	}

	protected override void ApplyPlayerPickup(Snake snake)
	{
	}

	protected override void ApplyPickup(ASnake snake)
	{
		snake.ModifySpeed(0.5f, 10);
	}

	protected override void PlayPickupSound(Snake snake)
	{
		//Disable default sound
	}

}
