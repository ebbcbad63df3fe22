using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On-screen log: keeps the latest lines and shows them on this object's text.
/// </summary>
public class InfoRenderer : MonoBehaviour
{
	private const int MaxLines = 5;

	private static readonly List<string> _lines = new List<string>();

	[SerializeField]
	private GUIText _text;

	public static void AddInfo(string info)
	{
		_lines.Add(info);
		if (_lines.Count > MaxLines)
			_lines.RemoveAt(0);
	}

	private void Update()
	{
		_text.text = string.Join("\n", _lines.ToArray());
	}
}
