/*
 * Pickup that adds 1.5 of no-steering time to whichever snake collects it.
 */
using UnityEngine;

public class TrainTracks : APickup
{
	protected override string PickupName
	{
		get { return "traintracks"; }
	}

	protected override void ApplyPlayerPickup(Snake snake)
	{
		
	}

	protected override void ApplyPickup(ASnake snake)
	{
		snake.AddNoSteeringTime(1.5f);
	}
}
