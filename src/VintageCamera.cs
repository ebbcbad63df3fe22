/*
 * Player-only pickup: turns on the camera's sepia and noise effects, each given a time of 4 in the
 * snake's effect stack, whose timeout disables it.
 */
using UnityEngine;

public class VintageCamera : APickup
{
	protected override string PickupName
	{
		get { return "vintagecamera"; }
	}

	protected override void ApplyPlayerPickup(Snake snake)
	{
		snake.ApplyTemporaryImageEffect("sepia", 4);
		snake.ApplyTemporaryImageEffect("noise", 4);
	}

	protected override void ApplyPickup(ASnake snake)
	{
		//Vintage camera doesn't affect npc
	}
}
