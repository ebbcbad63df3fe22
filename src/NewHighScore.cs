/*
 * Shows a one-time "New High Score!" notification. It fires when a score event finds the current
 * score is a high score for the profile, and then the component destroys itself.
 */
using UnityEngine;

public class NewHighScore:AAchievement
{
    private bool _achieved;
    /// <summary>
    /// Lets UnregisterListeners skip unsubscribing when RegisterListeners has not run.
    /// </summary>
    private bool _registered;

    protected override string AchievementName
    {
        get { return "N/A"; }
    }

    protected override void RegisterListeners()
    {
        EventManager.Register(GameManager.EventTypeScore, OnScore);
        _registered = true;
    }

    protected override void UnregisterListeners()
    {
        if(_registered)
            EventManager.Unregister(GameManager.EventTypeScore, OnScore);
        _registered = false;
    }

    private void OnScore(EventMessage message)
    {
        if(!_achieved && ProfileManager.GetCurrentProfile().IsHighScore(GameManager.Instance.CurrentScore))
        {
            _achieved = true;
            // Destroy takes effect at the end of the frame, so the notification below still runs;
            // _achieved blocks further events until then.
            Destroy(this);
            NotificationManager.Instance.AddNotification("New High Score!", string.Empty, AchievementIcon);
        }
    }
}
