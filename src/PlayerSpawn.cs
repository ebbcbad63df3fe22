using UnityEngine;

/// <summary>
/// Where the player's snake enters the level.
/// </summary>
public class PlayerSpawn : MonoBehaviour
{
	[SerializeField]
	private GameObject _playerPrefab;

	public void Spawn()
	{
		Instantiate(_playerPrefab, transform.position, transform.rotation);
	}
}
