/*
 * Base component for achievements that listen for game events while enabled. OnEnable and
 * OnDisable hand subscription to the subclass through RegisterListeners and UnregisterListeners.
 * In Start the component destroys itself in either of two cases. The first is when the current
 * profile already owns the achievement and removal is allowed. The second is when the achievement
 * is tied to a level other than the loaded one. Subclasses call ApplyAchievement to pass the name,
 * text, icon and id to AchievementManager.
 */
using UnityEngine;

public abstract class AAchievement:MonoBehaviour
{
    [SerializeField]
    protected string _achievementNotificationText;
    [SerializeField]
    protected Texture2D _achievementIcon;   
    [SerializeField]
    protected bool _removeIfAchievementGained = true;
    [SerializeField]
    private int _id;

    protected abstract string AchievementName
    {
        get;
    }

    protected virtual string AchievementNotificationText
    {
        get { return _achievementNotificationText; }
        set { _achievementNotificationText = value; }
    }

    protected virtual Texture2D AchievementIcon
    {
        get { return _achievementIcon; }
        set { _achievementIcon = value; }
    }

    protected abstract void RegisterListeners();

    protected abstract void UnregisterListeners();

    protected virtual bool LevelDependent
    {
        get { return false; }
    }

    /// <summary>
    /// The default of -1 is compared with GameManager.LevelNumber in Start only when LevelDependent
    /// is true.
    /// </summary>
    protected virtual int Level
    {
        get { return -1; }
    }

    protected virtual bool RemoveIfAchievementGained
    {
        get { return _removeIfAchievementGained; }
    }

    protected virtual void Start()
    {
        // Operator precedence groups this as (owned && removable) || (level-dependent && another
        // level is loaded); either case removes the component before any listener fires.
        if(ProfileManager.GetCurrentProfile().HasAchievement(AchievementName)
            && RemoveIfAchievementGained
            || (LevelDependent && GameManager.LevelNumber != Level))
            Destroy(this);
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so listeners are already registered when Start may destroy
    /// the component; the destroy then triggers OnDisable, which unregisters them.
    /// </summary>
    private void OnEnable()
    {
        RegisterListeners();
    }

    private void OnDisable()
    {
        UnregisterListeners();
    }

    protected void ApplyAchievement()
    {
        // A null name awards nothing; ANumbersBasedAchievement returns null here and awards each
        // item separately instead.
        if (AchievementName == null)
        {
            return;
        }
            
        AchievementManager.AddAchievement(
            
            AchievementName, 
            AchievementNotificationText, 
            AchievementIcon,_id);
    }
}
