using UnityEngine;

/// <summary>
/// Steers the player from the mouse or touch: a swipe turns to the drag's main axis, a tap turns
/// toward the tapped point from the snake's head on screen. Screen up is MovementDirection.Up.
/// </summary>
public class InputSteeringModule : ASteeringModule
{
	/// <summary>
	/// Shorter drags, in pixels, are not swipes.
	/// </summary>
	private const float MinimumSwipe = 20f;

	private readonly Transform _snake;
	private readonly bool _tap;
	private bool _pressed;
	private Vector3 _pressPosition;

	public InputSteeringModule(Transform snake)
	{
		_snake = snake;
		_tap = ProfileManager.GetCurrentProfile().GetProfileProperty("control-type", "swipe") == "tap";
	}

	public override MovementDirection GetNextMovementDirection(MovementDirection currentDirection)
	{
		Vector3 move;
		if (!ReadMove(out move))
			return currentDirection;

		MovementDirection next = GetMainAxisDirection(move);
		next = GetDirectionAfterInversion(next, next != currentDirection);
		// The snake cannot turn back into itself.
		if (next == RotateDirection(currentDirection, 2))
			return currentDirection;

		return GetDirectionForNoSteering(next, currentDirection);
	}

	/// <summary>
	/// A tap counts when the press is first seen, a swipe when the release is. A new press starts
	/// over, even when the last release fell in a turn block and was not seen. Without a main
	/// camera a menu is showing, and the press is the menu's.
	/// </summary>
	private bool ReadMove(out Vector3 move)
	{
		move = Vector3.zero;
		if (Input.GetMouseButton(0))
		{
			if (_pressed && !Input.GetMouseButtonDown(0))
				return false;
			_pressed = true;
			_pressPosition = Input.mousePosition;
			Camera camera = Camera.main;
			if (!_tap || camera == null)
				return false;
			move = Input.mousePosition - camera.WorldToScreenPoint(_snake.position);
			return true;
		}

		if (!_pressed)
			return false;
		_pressed = false;
		move = Input.mousePosition - _pressPosition;
		return !_tap && move.magnitude >= MinimumSwipe;
	}

	private static MovementDirection GetMainAxisDirection(Vector3 move)
	{
		if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
			return move.x > 0 ? MovementDirection.Right : MovementDirection.Left;
		return move.y > 0 ? MovementDirection.Up : MovementDirection.Down;
	}
}
