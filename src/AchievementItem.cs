/*
 * Serializable inspector data for one numbered achievement step. It holds the required count, the
 * awarded name, description and icon, and an optional property to count. It also holds the wording
 * of the "close" popup. Values come only from serialization; the properties are read-only.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementItem
{
    [SerializeField]
    private string _name;
    [SerializeField]
    private int _numberRequired;
    [SerializeField]
    private string _achievementName;
    [SerializeField]
    private string _achievementDescription;
    [SerializeField]
    private Texture2D _achievementIcon;
    [SerializeField]
    private string _propertyName;
    [SerializeField]
    private string _pendingAchievementDescription;
    [SerializeField]
    private string _pendingAchievementItemName;
    [SerializeField]
    private int _id;

    public int NumberRequired
    {
        get { return _numberRequired; }
    }

    public string AchievementName
    {
        get { return _achievementName; }
    }

    public string AchievementDescription
    {
        get { return _achievementDescription; }
    }

    public Texture2D AchievementIcon
    {
        get { return _achievementIcon; }
    }

    public string PropertyName
    {
        get { return _propertyName; }
    }

    public string PendingAchievementDescription
    {
        get { return _pendingAchievementDescription; }
    }

    public string PendingAchievementItemName
    {
        get { return _pendingAchievementItemName; }
    }

    public int Id
    {
        get { return _id; }
    }
}
