using UnityEngine;

/// <summary>
/// An item any snake can take. The player also gets the player part, the pickup sound, points
/// and a count of the pickup in the profile. A pickup left too long despawns.
/// </summary>
public abstract class APickup : ACollidableGameItem, IPickup
{
	private float _age;

	protected abstract string PickupName { get; }

	protected abstract void ApplyPlayerPickup(Snake snake);

	protected abstract void ApplyPickup(ASnake snake);

	protected virtual void PlayPickupSound(Snake snake)
	{
		snake.PlayPickupSound();
	}

	public void OnPickup(ASnake snake)
	{
		ApplyPickup(snake);

		Snake player = snake as Snake;
		if (player != null)
		{
			ApplyPlayerPickup(player);
			PlayPickupSound(player);
			GameManager.Instance.AddScore(GameManager.PickupMultiplier);
			// Counted before the event, as AccumulatedItemAchievement reads the total then.
			GameManager.IncrementAccumulatedProperty(PickupName, 1);
			FireEvent(GameManager.ActionPickupCollided);
		}

		Destroy(gameObject);
	}

	private void FireEvent(string action)
	{
		EventMessage message = new EventMessage(GameManager.EventTypePickup, action);
		message[GameManager.PropertyPickupName] = PickupName;
		message[GameManager.PropertyPickup] = this;
		EventManager.Fire(message);
	}

	private void Update()
	{
		if (GameManager.Instance.Paused)
			return;

		_age += Time.deltaTime;
		if (_age >= GameManager.PickupLifetime)
		{
			FireEvent(GameManager.ActionPickupDespawn);
			Destroy(gameObject);
		}
	}
}
