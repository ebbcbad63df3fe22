/// <summary>
/// Tracks accumulated points across games. GetInitialAmount caches the accumulated points at Start,
/// and GetCurrentValue returns that cached number for every item. The "Earn N more points" popup
/// therefore appears at 90% of a threshold. Each score event passes TotalScore to OnValueModified
/// with no item name, so all items are checked.
/// </summary>
public class AccumulatedPointsAchievement:ANumbersBasedAchievement
{
    private int _initial;

    protected override int GetInitialAmount()
    {
        _initial = GameManager.GetAccumulatedPoints();
        return _initial;
    }

    protected override float AchievementCloseMultiplier
    {
        get { return 0.9f; }
    }

    protected override string DefaultPendingDescription
    {
        get { return "Earn %num% more points"; }
    }

    protected override int GetCurrentValue(AchievementItem item)
    {
        return _initial;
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
        OnValueModified(null, GameManager.Instance.TotalScore);
    }
}
