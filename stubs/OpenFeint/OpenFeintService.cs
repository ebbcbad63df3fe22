// Stand-in for the OpenFeint game-network plug-in: no network is reached; the session, the game
// feed, the dashboard and each achievement and high score submitted go to the log.
using UnityEngine;

public static class OpenFeintService
{
    public static void InitializeSession() { Debug.Log("OpenFeint: session started"); }

    public static void HideGameFeed() { Debug.Log("OpenFeint: game feed hidden"); }

    public static void ShowDashboard() { Debug.Log("OpenFeint: dashboard shown"); }

    public static void SubmitAchievement(int id) { Debug.Log("OpenFeint: achievement " + id + " submitted"); }

    public static void SubmitHighScore(int score) { Debug.Log("OpenFeint: high score " + score + " submitted"); }
}
