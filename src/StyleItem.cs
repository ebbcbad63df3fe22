/*
 * Holds the serialized data for one selectable style and works out whether it is unlocked. Init
 * turns escaped line breaks in the two description texts into real ones.
 */
using UnityEngine;

[System.Serializable]
public class StyleItem {
	
	[SerializeField] private string _title;
	[SerializeField] private string _internalName;
	[SerializeField] private StyleItemType _type;
	[SerializeField] private string _description;
	[SerializeField] private string _lockedDescription;
	[SerializeField] private string _achievement;
	[SerializeField] private Texture2D _texture;
	[SerializeField] private Texture2D _headerTexture;

	public StyleItemType ItemType {
		get { return _type; }
	}
	public string Name {
		get { return _internalName; }
	}

	public string Title {
		get { return _title; }
	}

	public string Description {
		get { return _description; }
	}

	public string LockedDescription {
		get { return _lockedDescription; }
	}
	
	public Texture2D Texture {
		get { return _texture; }
	}

	public Texture2D HeaderTexture {
		get { return _headerTexture; }
	}

	public bool Unlocked {
		get {
			// The check ignores case, so "n/a" also counts as unlocked with no achievement.
			if (_achievement.ToUpper() == "N/A") { return true; }

			// This is looked up on each access, so the result follows the current profile.
			return ProfileManager.GetCurrentProfile().HasAchievement(_achievement);
		}
	}

	public void Init() {
		// Replaces the two-character sequence backslash-n with a real newline, changing the stored
		// text in place.
		_description = _description.Replace("\\n", "\n");
		_lockedDescription = _lockedDescription.Replace("\\n", "\n");
	}
}
