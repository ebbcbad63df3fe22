/*
 * A MonoBehaviour for one on-screen notification. Its title, body text and icon are filled through
 * setters that skip any field left unassigned. Its world position and a size taken once from the
 * background renderer are exposed through INotification.
 */
using UnityEngine;

public class Notification : MonoBehaviour, INotification {
	
	[SerializeField] private TextMesh _title;
	[SerializeField] private TextMesh _text;
	[SerializeField] private Renderer _icon;
	[SerializeField] private Renderer _background;
	
	private Transform _transform;
	
	private Vector2 _bounds;
	
	/// <summary>
	/// Bounds are read here only once, from the background's world-space bounds, so later scaling
	/// of the object does not change them.
	/// </summary>
	private void Awake() {
		_transform = transform;
		Vector3 boundsSize = _background.bounds.size;
		_bounds = new Vector2(boundsSize.x, boundsSize.y);
	}
	
	public void SetTitle(string title) {
		if (_title != null) {
			_title.text = title; 
		}
	}
	
	public void SetText(string text) {
		if (_text != null) {
			_text.text = text;
		}
	}
	
	public void SetIcon(Texture2D icon) {
		if (_icon != null) {
			_icon.material.mainTexture = icon;
		}
	}
	
	public void SetVisibility(bool visible) {
		gameObject.SetActiveRecursively(visible);
	}
	
	public void Die() {
		Destroy(gameObject);
	}
	
	#region INotification implementation
	
	public Vector3 Position {
		get {
			return _transform.position;
		}
		set {
			_transform.position = value;
		}
	}
	
	public Vector2 Bounds {
		get { return _bounds; }
	}
	
	#endregion
	
	
}
