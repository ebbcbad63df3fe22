using UnityEngine;

/// <summary>
/// A game item that is hit through the collider on its own object.
/// </summary>
public abstract class ACollidableGameItem : MonoBehaviour, IGameItem
{
	public Collider Collider
	{
		get { return collider; }
	}
}
