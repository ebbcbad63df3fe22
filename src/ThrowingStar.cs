/*
 * Pickup that passes 6 to AddNinja on any snake collecting it, adding nothing player-specific.
 */
using UnityEngine;

public class ThrowingStar : APickup
{
	protected override string PickupName
	{
		get { return "throwingstar"; }
	}

	protected override void ApplyPlayerPickup(Snake snake)
	{
	}

	protected override void ApplyPickup(ASnake snake)
	{
		snake.AddNinja(6);
	}
}
