using System.Collections.Generic;

/// <summary>
/// Passes each fired message to the handlers registered for its type. Handlers are compared by
/// target and method, so a new delegate of the same method unregisters.
/// </summary>
public static class EventManager
{
	public delegate void EventHandler(EventMessage message);

	private static readonly Dictionary<string, List<EventHandler>> _handlers = new Dictionary<string, List<EventHandler>>();

	public static void Register(string type, EventHandler handler)
	{
		List<EventHandler> handlers;
		if (!_handlers.TryGetValue(type, out handlers))
		{
			handlers = new List<EventHandler>();
			_handlers[type] = handlers;
		}
		handlers.Add(handler);
	}

	public static void Unregister(string type, EventHandler handler)
	{
		List<EventHandler> handlers;
		if (_handlers.TryGetValue(type, out handlers))
			handlers.Remove(handler);
	}

	/// <summary>
	/// Runs over a copy, so a handler may unregister while the message is fired.
	/// </summary>
	public static void Fire(EventMessage message)
	{
		List<EventHandler> handlers;
		if (!_handlers.TryGetValue(message.Type, out handlers))
			return;
		foreach (EventHandler handler in handlers.ToArray())
			handler(message);
	}
}
