using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks a list of thresholds; each item becomes its own achievement once its count or score
/// reaches NumberRequired.
/// </summary>
public abstract class ANumbersBasedAchievement:AAchievement
{
    [SerializeField]
    private List<AchievementItem> _items;

    protected IEnumerable<AchievementItem> Items
    {
        get { return _items; }
    }

    protected virtual bool ShowNearPopup
    {
        get { return true; }
    }

    protected abstract float AchievementCloseMultiplier
    {
        get;
    }

    protected virtual string DefaultPendingDescription
    {
        get { return "Collect %num% more\n%item%"; }
    }

    protected override void Start()
    {
        int current = GetInitialAmount();

        // Items the profile already owns are dropped first, so neither the close popup nor later
        // checks consider them.
        RemoveEntries(current);

        // Sorted ascending by NumberRequired, so equal thresholds stay adjacent and lower ones are
        // checked first.
        _items.Sort(
            delegate(AchievementItem x, AchievementItem y)
                {
                    return x.NumberRequired.CompareTo(y.NumberRequired);
                }   
            );

        if (ShowNearPopup)
        {
            // find the lowest number still missing in order to find the "close" item, if any
            int numberBetween = int.MaxValue;


            // there might be more than one item with the same lowest value, so we create
            // a list to hold all items with a certain lowest value.
            List<AchievementItem> itemList = new List<AchievementItem>();

            // loop through all items
            foreach (AchievementItem thisItem in Items)
            {
                int currentValue = GetCurrentValue(thisItem);
                int between = thisItem.NumberRequired - currentValue;
                // Only items still missing (between > 0) whose current value has reached
                // NumberRequired * AchievementCloseMultiplier count; an item already met gives
                // zero or less and is ignored.
                bool close = between > 0 && currentValue >= thisItem.NumberRequired * AchievementCloseMultiplier;
                if (close && between < numberBetween)
                {
                    numberBetween = between;
                    itemList.Clear();
                    itemList.Add(thisItem);
                }
                else if (close && between == numberBetween)
                {
                    itemList.Add(thisItem);
                }
            }

            // if we have items in the list, there are achievements close.
            // we then show a popup for a random one of those items
            if (itemList.Count > 0)
            {
                AchievementItem mostSuited = itemList[
                    UnityEngine.Random.Range(0, itemList.Count)
                    ];

                // if description is not provided, use default description
                string description = mostSuited.PendingAchievementDescription;
                if (string.IsNullOrEmpty(description))
                    description = DefaultPendingDescription;

                // Example: required 50, current 45 gives "Collect 5 more" plus the item name.
                description = description.Replace("%num%", numberBetween.ToString());
                description = description.Replace("%item%", mostSuited.PendingAchievementItemName);

                NotificationManager.Instance.AddNotification("Achievement Close...", description, mostSuited.AchievementIcon);
            }
        }
    }

    protected abstract int GetInitialAmount();

    protected abstract int GetCurrentValue(AchievementItem item);

    protected override string AchievementName
    {
        get { return null; }
    }

    private void RemoveEntries(int current)
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        for (int i = _items.Count-1; i >= 0; i--)
        {
            AchievementItem item = _items[i];
            if (profile.HasAchievement(item.AchievementName))
                _items.RemoveAt(i);
        }
    }

    protected void OnValueModified(string itemName, int newValue)
    {
        
        bool numberReached = false;
        foreach (AchievementItem item in _items)
        {
            // A null itemName (score events) checks every item; otherwise only items with a
            // matching PropertyName are checked.
            if (itemName != null && itemName != item.PropertyName)
                continue;
            
            // Items with a PropertyName read the accumulated total, which ignores newValue; items
            // without one use newValue directly.
            int number = !string.IsNullOrEmpty(item.PropertyName) 
                ? GameManager.GetAccumulatedProperty(item.PropertyName) 
                : newValue;

            if (number >= item.NumberRequired)
            {
                
                numberReached = true;
                AchievementManager.AddAchievement(item.AchievementName, item.AchievementDescription, item.AchievementIcon, item.Id);
            }
        }
        // Reached items are removed after the loop, since removing inside the foreach would
        // invalidate the enumerator.
        if (numberReached)
            RemoveEntries(newValue);
    }
}
