using UnityEngine;

/// <summary>
/// A popup message that can be placed, shown, hidden and removed.
/// </summary>
public interface INotification
{
	void SetTitle(string title);
	void SetText(string text);
	void SetIcon(Texture2D icon);
	void SetVisibility(bool visible);
	void Die();

	/// <summary>
	/// Gets or Sets the Position
	/// </summary>
	Vector3 Position { get; set; }

	Vector2 Bounds { get; }
}
