/*
 * Copies every Unity log message into InfoRenderer, and the stack trace too when enabled. It
 * registers in Start and unregisters in OnDestroy.
 */
using UnityEngine;
using JsonFx.Json;

public class ExceptionLogger : MonoBehaviour
{
	[SerializeField]
	private bool _outputStackTrace = false;
	void Start()
	{
		Application.RegisterLogCallback(OnLogCallback);
	}

	void OnDestroy()
	{
		Application.RegisterLogCallback(null);
	}

	void OnLogCallback(string condition, string stackTrace, LogType type)
	{
		InfoRenderer.AddInfo(condition);
		if(_outputStackTrace)
		{
			InfoRenderer.AddInfo(stackTrace);
		}
	}
}
