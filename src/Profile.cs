using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One player's saved settings, counters, achievements and high score. Every value is kept as a
/// culture-independent string.
/// </summary>
public class Profile
{
	private const string AchievementPrefix = "achievement:";
	private const string HighScoreProperty = "high-score";

	private readonly Dictionary<string, string> _properties;

	public Profile() : this(new Dictionary<string, string>())
	{
	}

	public Profile(Dictionary<string, string> properties)
	{
		_properties = properties;
	}

	/// <summary>
	/// What ProfileManager writes to the profiles file.
	/// </summary>
	internal Dictionary<string, string> Properties
	{
		get { return _properties; }
	}

	/// <summary>
	/// Null when the property was never set.
	/// </summary>
	public string GetProfileProperty(string name)
	{
		string value;
		return _properties.TryGetValue(name, out value) ? value : null;
	}

	public string GetProfileProperty(string name, string defaultValue)
	{
		return GetProfileProperty(name) ?? defaultValue;
	}

	public int GetProfilePropertyAsInt(string name, int defaultValue)
	{
		int value;
		return int.TryParse(GetProfileProperty(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
			? value
			: defaultValue;
	}

	public float GetProfilePropertyAsFloat(string name, float defaultValue)
	{
		float value;
		return float.TryParse(GetProfileProperty(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
			? value
			: defaultValue;
	}

	public void SetProfileProperty(string name, string value)
	{
		_properties[name] = value;
	}

	public void SetProfileProperty(string name, int value)
	{
		SetProfileProperty(name, value.ToString(CultureInfo.InvariantCulture));
	}

	public void SetProfileProperty(string name, float value)
	{
		SetProfileProperty(name, value.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Numbers-based achievements pass a null name, which no profile holds.
	/// </summary>
	public bool HasAchievement(string name)
	{
		return name != null && _properties.ContainsKey(AchievementPrefix + name);
	}

	public void AddAchievement(string name)
	{
		_properties[AchievementPrefix + name] = "1";
	}

	public List<string> GetAchievements()
	{
		List<string> achievements = new List<string>();
		foreach (string key in _properties.Keys)
		{
			if (key.StartsWith(AchievementPrefix))
				achievements.Add(key.Substring(AchievementPrefix.Length));
		}
		return achievements;
	}

	public int GetHighScore()
	{
		return GetProfilePropertyAsInt(HighScoreProperty, 0);
	}

	/// <summary>
	/// Called after every level, so only a score above the stored one replaces it.
	/// </summary>
	public void SetHighScore(int score)
	{
		if (IsHighScore(score))
			SetProfileProperty(HighScoreProperty, score);
	}

	public bool IsHighScore(int score)
	{
		return score > GetHighScore();
	}
}
