/*
 * Shows one StyleItem. Callers pass the background, icon, title and description texts themselves,
 * since the setters never read Item.
 */
using UnityEngine;

public class StyleItemContainer : MonoBehaviour {

	[SerializeField] private Renderer _background;
	[SerializeField] private Renderer _icon;

	[SerializeField] private TextMesh _title;
	[SerializeField] private TextMesh _description;

	public StyleItem Item { get; private set; }

	public void SetStyleItem(StyleItem item) {
		Item = item;
		// Init rewrites the description fields of the given object itself, so every holder of that
		// StyleItem sees the change.
		item.Init();
	}

	public void SetBackground(Texture2D background) {
		// Renderer.material gives this renderer its own material copy, so other objects are not
		// affected.
		_background.material.mainTexture = background;
	}

	public void SetIcon(Texture2D icon) {
		_icon.material.mainTexture = icon;
	}

	public void SetTitle(string title) {
		_title.text = title;
	}

	public void SetDescription(string description) {
		_description.text = description;
	}
}
