using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Loads the profiles from a JSON file under the persistent data path on first use and writes
/// them back on SaveProfiles. The first profile is the current one; a fresh one is made when the
/// file is missing.
/// </summary>
public static class ProfileManager
{
	private static List<Profile> _profiles;

	private static string ProfilesPath
	{
		get { return Path.Combine(Application.persistentDataPath, "profiles.json"); }
	}

	public static Profile GetCurrentProfile()
	{
		if (_profiles == null)
			LoadProfiles();
		return _profiles[0];
	}

	public static void SaveProfiles()
	{
		GetCurrentProfile();
		List<Dictionary<string, string>> data = new List<Dictionary<string, string>>();
		foreach (Profile profile in _profiles)
			data.Add(profile.Properties);
		File.WriteAllText(ProfilesPath, JsonWriter.Serialize(data));
	}

	private static void LoadProfiles()
	{
		_profiles = new List<Profile>();
		if (File.Exists(ProfilesPath))
		{
			foreach (Dictionary<string, string> properties in
				JsonReader.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(ProfilesPath)))
				_profiles.Add(new Profile(properties));
		}
		if (_profiles.Count == 0)
			_profiles.Add(new Profile());
	}
}
