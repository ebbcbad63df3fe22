using System.Collections.Generic;

/// <summary>
/// An event of a type (such as "pickup") and an action (such as "collided"), with named values;
/// an absent name reads null.
/// </summary>
public class EventMessage
{
	private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

	public EventMessage(string type, string action)
	{
		Type = type;
		Action = action;
	}

	public string Type { get; private set; }

	public string Action { get; private set; }

	public object this[string name]
	{
		get
		{
			object value;
			return _values.TryGetValue(name, out value) ? value : null;
		}
		set { _values[name] = value; }
	}
}
