using System;
using UnityEngine;

/// <summary>
/// Switches the main camera's image effects on and off by name.
/// </summary>
public class ImageEffectHelper : MonoBehaviour
{
	[SerializeField]
	private string[] _effectNames;

	[SerializeField]
	private MonoBehaviour[] _effects;

	public void EnableEffect(string effectName)
	{
		SetEffectEnabled(effectName, true);
	}

	public void DisableEffect(string effectName)
	{
		SetEffectEnabled(effectName, false);
	}

	private void SetEffectEnabled(string effectName, bool enabled)
	{
		int index = Array.IndexOf(_effectNames, effectName);
		if (index >= 0)
			_effects[index].enabled = enabled;
	}
}
