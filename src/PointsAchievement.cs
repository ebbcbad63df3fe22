/*
 * Awards score thresholds reached within the current game. Each score event passes CurrentScore to
 * OnValueModified with no item name. The near popup is turned off, so the 0.9 multiplier and
 * GetCurrentValue are not consulted by Start.
 */
using UnityEngine;

public class PointsAchievement:ANumbersBasedAchievement
{
    protected override int GetInitialAmount()
    {
        return 0;
    }

    protected override float AchievementCloseMultiplier
    {
        get { return 0.9f; }
    }

    protected override bool ShowNearPopup
    {
        get { return false; }
    }

    protected override int GetCurrentValue(AchievementItem item)
    {
        return GameManager.Instance.CurrentScore;
    }

    protected override void RegisterListeners()
    {
        EventManager.Register(GameManager.EventTypeScore,
            OnScore);
    }

    protected override void UnregisterListeners()
    {
        EventManager.Unregister(GameManager.EventTypeScore,
            OnScore);
    }

    private void OnScore(EventMessage message)
    {
        OnValueModified(null, GameManager.Instance.CurrentScore);
    }
}
