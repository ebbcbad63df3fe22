/*
 * Awards item-count achievements from accumulated pickup totals. Each pickup event passes the
 * pickup's name to OnValueModified, which checks only items with a matching PropertyName. The near
 * popup appears once a total reaches 90% of an item's requirement.
 */
using UnityEngine;

public class AccumulatedItemAchievement:ANumbersBasedAchievement
{
    protected override int GetInitialAmount()
    {
        return 0;
    }

    protected override float AchievementCloseMultiplier
    {
        get { return 0.9f; }
    }

    protected override int GetCurrentValue(AchievementItem item)
    {
        return GameManager.GetAccumulatedProperty(item.PropertyName);
    }

    protected override void RegisterListeners()
    {
        EventManager.Register(GameManager.EventTypePickup,
            OnPickup);
    }

    protected override void UnregisterListeners()
    {
        EventManager.Unregister(GameManager.EventTypePickup,
            OnPickup);
    }

    private void OnPickup(EventMessage message)
    {
        string name = message[GameManager.PropertyPickupName] as string;
        // The 0 is used only by items with an empty PropertyName; matching items read their
        // accumulated count from GameManager instead.
        OnValueModified(name, 0);
    }
}
