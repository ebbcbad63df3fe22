/*
 * Common base for world objects, exposing the collider used in collisions.
 */
using UnityEngine;

public interface IGameItem
{
	Collider Collider { get; }
}
