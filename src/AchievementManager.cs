/*
 * Awards achievements. The short overload uses the current profile. An achievement the profile
 * already owns returns early, so repeats show no second notification. Otherwise the award is
 * logged to analytics and submitted to Open Feint. It is then recorded on the profile, announced,
 * and saved.
 */
using UnityEngine;

public static class AchievementManager
{
    public static void AddAchievement(string achievement, string notificationText, Texture2D notificationIcon, int id)
    {
        AddAchievement(ProfileManager.GetCurrentProfile(), 
            achievement, notificationText, notificationIcon, id);
    }

    public static void AddAchievement(Profile profile, string achievement, string notificationText, Texture2D notificationIcon, int id)
    {
        if (profile.HasAchievement(achievement))
            return;

        AnalyticsEventLogger.SubmitAchievement(achievement);
        int actInt= AchievementMapping.GetId(achievement);
        // GetId gives 0 for a null name, a missing mapping asset or an unknown name, so 0 means no
        // platform submission.
        if(actInt!=0)
	        OpenFeintService.SubmitAchievement(actInt);
        profile.AddAchievement(achievement);

        NotificationManager.Instance.AddNotification(
            "Achievement awarded!",
            notificationText,
            notificationIcon);

        // Profiles are written after every award, not batched.
        ProfileManager.SaveProfiles();
    }

    public static void AddAchievementClose(string achievement, Texture2D notificationIcon)
    {
        NotificationManager.Instance.AddNotification("Achievement close!", achievement, notificationIcon );
    }
}
