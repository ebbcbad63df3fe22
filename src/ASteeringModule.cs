/*
 * Tracks two timed steering effects, inverted and disabled steering. Update counts each timer down
 * and clears its flag at zero, and repeated adds stack time. Subclasses use the protected helpers
 * to choose a direction.
 */
using UnityEngine;

public abstract class ASteeringModule : ISteeringModule
{
	public bool IsInverted { get; private set; }
	public bool CanSteer { get; private set; }
	
	private float _invertedTime;
	private float _noSteeringTime;
	
	public ASteeringModule()
	{
		CanSteer = true;
	}
	
	public void Update( float deltaTime )
	{
		if( IsInverted )
		{
			_invertedTime -= deltaTime;
			if( _invertedTime <= 0 )
			{
				IsInverted = false;
				_invertedTime = 0;
			}
		}

		if( !CanSteer )
		{
			_noSteeringTime -= deltaTime;
			if( _noSteeringTime <= 0 )
			{
				CanSteer = true;
				_noSteeringTime = 0;
			}
		}
	}
	
	public void AddInversionTime( float time )
	{
		_invertedTime += time;
		IsInverted = true;
	}

	public void AddNoSteeringTime( float time )
	{
		_noSteeringTime += time;
		CanSteer = false;
	}
	
	/// <summary>
	/// Wraps around the four directions. For example, 3 + 2 = 5 becomes 1.
	/// </summary>
	protected MovementDirection RotateDirection( MovementDirection current, int amount )
	{
		int val = ((int)current) + amount;
		if( val > 3 )
		{
			val -= 4;
		}
		else if( val < 0 )
		{
			val += 4;
		}
		
		return (MovementDirection)val;
	}
	
	/// <summary>
	/// Reverses only when inversion is active and the caller marks the direction as changed.
	/// </summary>
	protected MovementDirection GetDirectionAfterInversion( MovementDirection current, bool modifiedDirection )
	{
		if( IsInverted && modifiedDirection )
		{
			current = RotateDirection( current, 2 );
		}
		
		return current;
	}
	
	protected MovementDirection GetDirectionForNoSteering( MovementDirection current, MovementDirection originalDirection )
	{
		if( !CanSteer )
		{
			current = originalDirection;
		}
		
		return current;
	}
	
	public abstract MovementDirection GetNextMovementDirection (MovementDirection currentDirection);
}
