/*
 * Loads the notification prefab from Resources on the first call, caches it, and returns a new
 * instance on each call.
 */
using UnityEngine;

public class NotificationFactory {
	
	private Notification _prefab;
	
	public virtual INotification GetNotification() {
		if (_prefab == null) {
			_prefab = Resources.Load("Notifications/Notification", typeof(Notification)) as Notification;
		}
		return GameObject.Instantiate(_prefab) as INotification;
	}
}
