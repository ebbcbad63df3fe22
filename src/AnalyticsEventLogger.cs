using System;
using System.Collections.Generic;
using System.Globalization;
using Flurry;

public class AnalyticsEventLogger
{

	public static IFlurry flurry = null;
	
	public AnalyticsEventLogger()
	{
	}

	/// <summary>
	/// The provider is created once; later calls reuse it and only start a new session.
	/// </summary>
	public static void InitializeSession()
	{
		if (flurry == null) {// are we on android or ios?
			flurry = new FlurryProvider().getInterface();
		}
		UnityEngine.Debug.Log("Initializing session!");

		flurry.startSession();
	}

	public static void SubmitLevelComplete(int level, TimeSpan duration)
	{
		// Every submit returns silently until InitializeSession has set the provider, so early
		// events are dropped.
		if(flurry == null)
		{
			return; // this won't really work since we don't have flurry
		}

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// TotalSeconds is formatted with the invariant culture, so the decimal separator is a point
		// on every device.
		parameters.Add("DURATION", duration.TotalSeconds.ToString(CultureInfo.InvariantCulture));
		parameters.Add("LEVEL", level.ToString());

		flurry.logEventWithParameters("LEVEL_COMPLETED", parameters, false);
	}

	public static void SubmitLevelFailed(int level, TimeSpan duration)
	{
		if (flurry == null) {
			return;
		}// this won't really work since we don't have flurry

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("DURATION", duration.TotalSeconds.ToString(CultureInfo.InvariantCulture));
		parameters.Add("LEVEL", level.ToString());
		
		flurry.logEventWithParameters("LEVEL_FAILED", parameters, false);
	}

	public static void SubmitAchievement(string achievement)
	{
		if (flurry == null) {
			return;
		}// this won't really work since we don't have flurry

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("NAME", achievement);
		
		flurry.logEventWithParameters("ACHIEVEMENT", parameters, false);
	}

	public static void SubmitShowAboutUs()
	{
		if (flurry == null) {
			return;
		}// this won't really work since we don't have flurry
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		flurry.logEventWithParameters("NAVIGATE_ABOUTUS", parameters, false);
	}

	public static void EndSession()
	{
		if (flurry == null) {
			return;
		}// this won't really work since we don't have flurry

		flurry.endSession();
	}
}
