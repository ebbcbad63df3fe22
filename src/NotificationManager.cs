using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows notifications stacked downward from its position. Each stays a few seconds, then dies and
/// the rest move up. Instance finds the scene object or makes one, as SoundManager does.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	private const float ShowTime = 3f;

	private static NotificationManager _instance;

	private readonly NotificationFactory _factory = new NotificationFactory();
	private readonly List<INotification> _notifications = new List<INotification>();
	private readonly List<float> _shownAt = new List<float>();

	public static NotificationManager Instance
	{
		get {
			if (_instance == null)
				_instance = Utils.FindOrCreateManager<NotificationManager>();
			return _instance;
		}
	}

	public void AddNotification(string title, string text, Texture2D icon)
	{
		INotification notification = _factory.GetNotification();
		notification.SetTitle(title);
		notification.SetText(text);
		notification.SetIcon(icon);
		notification.SetVisibility(true);

		_notifications.Add(notification);
		_shownAt.Add(Time.time);
		Arrange();
	}

	private void Update()
	{
		if (_notifications.Count > 0 && Time.time - _shownAt[0] >= ShowTime)
		{
			_notifications[0].Die();
			_notifications.RemoveAt(0);
			_shownAt.RemoveAt(0);
			Arrange();
		}
	}

	private void Arrange()
	{
		Vector3 position = transform.position;
		foreach (INotification notification in _notifications)
		{
			notification.Position = position;
			position.y -= notification.Bounds.y;
		}
	}
}
