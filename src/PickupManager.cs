using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places pickups, chosen among its prefabs, at random free points of the level and keeps their
/// number by placing a new one whenever one is taken or despawns.
/// </summary>
public class PickupManager : MonoBehaviour
{
	/// <summary>
	/// Distance kept from the level's edges.
	/// </summary>
	private const float Margin = 1f;

	[SerializeField]
	private APickup[] _pickupPrefabs;

	private readonly List<APickup> _pickups = new List<APickup>();
	private Rect _gameBounds;

	public void Initialize(int count, Rect gameBounds)
	{
		_gameBounds = gameBounds;
		for (int i = 0; i < count; i++)
			Spawn();
	}

	private void Update()
	{
		// Taken and despawned pickups are destroyed, so they read null here.
		for (int i = _pickups.Count - 1; i >= 0; i--)
		{
			if (_pickups[i] == null)
			{
				_pickups.RemoveAt(i);
				Spawn();
			}
		}
	}

	private void Spawn()
	{
		APickup prefab = _pickupPrefabs[Random.Range(0, _pickupPrefabs.Length)];
		APickup pickup = Instantiate(prefab, GetFreePoint(_gameBounds, Margin), Quaternion.identity) as APickup;
		_pickups.Add(pickup);

		EventMessage message = new EventMessage(GameManager.EventTypePickup, GameManager.ActionPickupSpawn);
		message[GameManager.PropertyPickup] = pickup;
		EventManager.Fire(message);
	}

	/// <summary>
	/// A random point inside the bounds (x and z), at least margin from their edges, where a
	/// downward ray finds nothing; after a few tries the last point is taken.
	/// </summary>
	public static Vector3 GetFreePoint(Rect bounds, float margin)
	{
		Vector3 point = Vector3.zero;
		for (int i = 0; i < 10; i++)
		{
			point = new Vector3(Random.Range(bounds.x + margin, bounds.x + bounds.width - margin), 0,
				Random.Range(bounds.y + margin, bounds.y + bounds.height - margin));
			if (!Physics.Raycast(point + Vector3.up * 2, Vector3.down, 4))
				break;
		}
		return point;
	}
}
