/*
 * Per-scene singleton that holds level score, pause state and level settings, and announces
 * changes through EventManager. Settings live in the current profile. Static LoadLevel reads
 * level, size and difficulty into static properties and loads the scene named from them. Awake
 * reads total score, skin and trail, sets Instance, resets counters and builds GameBounds. Start
 * fires the level-start event, initializes pickups and spawns the player. Gameplay calls AddScore,
 * AddMultiplier and the On* methods. OnPlayerDeath pauses and schedules OnLevelCompleted, which
 * stores scores, saves profiles and shows the next-level menu.
 */
using System;
using UnityEngine;
using UnityEngineInternal;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The static cache outlives the scene. Once Unity destroys the object, it compares equal to
    /// null, so Instance searches the scene again with FindObjectOfType. Awake then overwrites the
    /// cache with the new object.
    /// </summary>
    private static GameManager _instance;
    
    [SerializeField]
    private Collider _gameBoundary;

    [SerializeField]
    private PickupManager _pickupManager;
    
    /// <summary>Parent object for all HUD objects</summary>
    [SerializeField]
    private GameObject HUDRoot;

    /// <summary>Next level menu prefab</summary>
    [SerializeField]
    private GameObject NextLevelMenuPrefab;

    [SerializeField]
    private ALevelParameters _levelParameters;

    #region Public static properties

    public static float PickupLifetime {
        get {
            return 20f;
        }
    }

    public static string EventTypePickup {
        get {
            return "pickup";
        }
    }

    public static string EventTypeLevel {
        get {
            return "level";
        }
    }

    public static string EventTypeEnemy {
        get {
            return "enemy";
        }
    }

    public static string EventTypePlayer {
        get {
            return "player";
        }
    }

    public static string EventTypeScore {
        get {
            return "score";
        }
    }

    public static string EventTypeMultiplier {
        get {
            return "multiplier";
        }
    }

    public static string ActionPickupSpawn
    {
        get
        {
            return "spawn";
        }
    }

    public static string ActionPickupDespawn {
        get {
            return "despawn";
        }
    }

    public static string ActionPickupCollided
    {
        get
        {
            return "collided";
        }
    }

    public static string PropertyPickup
    {
        get
        {
            return "item";
        }
    }

    public static string PropertyPickupName
    {
        get
        {
            return "name";
        }
    }

    public static string ActionLevelStarted
    {
        get
        {
            return "start";
        }
    }

    public static string ActionLevelCompleted
    {
        get
        {
            return "completed";
        }
    }

    public static string ActionLevelFailed
    {
        get
        {
            return "failed";
        }
    }

    /// <summary>
    /// "spawn" is shared with ActionPickupSpawn, and "death" is shared with ActionPickupDespawn's
    /// sibling ActionPlayerDeath. Handlers must check the event type as well as the action.
    /// </summary>
    public static string ActionEnemySpawn
    {
        get
        {
            return "spawn";
        }
    }

    public static string ActionEnemyDeath
    {
        get
        {
            return "death";
        }
    }

    public static string ActionEnemyDefeated
    {
        get
        {
            return "defeated";
        }
    }

    public static string ActionHitEnemy
    {
        get
        {
            return "hitenemy";
        }
    }

    public static string ActionPlayerDeath
    {
        get
        {
            return "death";
        }
    }

    public static string PropertyEnemy
    {
        get
        {
            return "enemy";
        }
    }

    public static string AchievementGameComplete
    {
        get
        {
            return "gamecomplete";
        }
    }

    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
            }

            return _instance;
        }

        private set
        {
            _instance = value;
        }
    }
    #endregion

    #region Public instance properties

    /// <summary>
    /// Gets the game boundary.
    /// </summary>
    /// <value>
    /// The game boundary.
    /// </value>
    public Collider GameBoundary
    {
        get
        {
            return this._gameBoundary;
        }
    }

    public PickupManager PickupManager
    {
        get
        {
            return this._pickupManager;
        }
    }

    public ALevelParameters LevelParameters
    {
        get
        {
            return this._levelParameters;
        }
    }

    /// <summary>
    /// Set only by LoadLevel. A scene reloaded through RestartLevel keeps the previous value.
    /// Before any LoadLevel call it holds the enum's zero value.
    /// </summary>
    public static Difficulty Difficulty {
        get;
        private set;
    }

    public static LevelSize LevelSize { get; private set; }

    public int CurrentScore {
        get;
        private set;
    }

    public int CreaturesBeaten
    {
        get;
        private set;
    }
    
    public static int KillMultiplier
    {
        get
        {
            return 100;
        }
    }

    public static int PickupMultiplier
    {
        get
        {
            return 10;
        }
    }

    public int Multiplier
    {
        get;
        private set;
    }

    public static string Level
    {
        get;
        private set;
    }

    /// <summary>
    /// Stays 0 until LoadLevel runs. Awake maps it to a name through LevelMapping, and 0 gives
    /// "Grass".
    /// </summary>
    public static int LevelNumber
    {
        get;
        private set;
    }

    public string Skin
    {
        get;
        private set;
    }

    public string Trail
    {
        get;
        private set;
    }

    public bool MenuPaused
    {
        get;
        private set;
    }

    /// <summary>
    /// Reads true if either flag is set. The setter writes only _paused, so Unpause cannot end a
    /// pause made by MenuPause or OnPlayerDeath. Only MenuUnpause clears MenuPaused.
    /// </summary>
    public bool Paused
    {
        get
        {
            return _paused || MenuPaused;
        }
        private set {
            _paused = value;
        }
    }

    private bool _paused;
    

    public int TotalScore { get; private set; }

    public Rect GameBounds { get; private set; }

    #endregion

    #region Public instance members

    public void MenuPause()
    {
        this.MenuPaused = true;

        if (this.HUDRoot != null)
        {
            // SetActiveRecursively switches HUDRoot and all its children together. A null HUDRoot
            // only skips the HUD change; the pause flag is still set.
            this.HUDRoot.SetActiveRecursively(false);
        }
    }

    public void MenuUnpause()
    {
        this.MenuPaused = false;

        if (this.HUDRoot != null)
        {
            this.HUDRoot.SetActiveRecursively(true);
        }
    }

    public void Pause()
    {
        this.Paused = true;
    }

    public void Unpause()
    {
        this.Paused = false;
    }
    #endregion

    #region Public static members

    /// <summary>
    /// Restarts the level.
    /// </summary>
    public static void RestartLevel()
    {
        // Reloads the current scene by index without rereading the profile. Level, LevelNumber,
        // LevelSize and Difficulty keep their static values.
        UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    public static void LoadLevel()
    {
        // Order matters: LevelNumber is derived from the name just read. Unknown stored numbers
        // fall back to "Grass" inside LevelMapping.
        Level = GameManager.GetLevelType();
        LevelNumber = LevelMapping.GetLevelNumber(Level);
        LevelSize = GameManager.GetLevelSize();
        Difficulty = GameManager.GetDifficulty();

        // The scene name is the level name followed by the size enum's name, for example "Grass" +
        // Small gives "GrassSmall".
        UnityEngine.Application.LoadLevel(GameManager.Level + GameManager.GetLevelSize());
    }
    
    #endregion

    #region Protected members

    /// <summary>
    /// Resets the data.
    /// </summary>
    private void ResetData()
    {
        // CurrentScore is not reset here. It starts at 0 only because each scene load creates a
        // new instance.
        this.CreaturesBeaten = 0;
        this.Multiplier = 1;
    }

    /// <summary>
    /// Adds the score.
    /// </summary>
    /// <param name="points">The points.</param>
    public void AddScore(int points)
    {
        // The difficulty's integer value adds half a point of factor per step. For value 2, the
        // factor is 2.0, so 100 points at multiplier 3 gives 600. The int cast truncates: 1 point
        // × 1 × 1.5 gives 1.
        float difficultyMultiplier = 1 + ((int)Difficulty * 0.5f);
        int gainedPoints = (int)(points * this.Multiplier * difficultyMultiplier);
        // TotalScore starts from the profile's "score" value and spans levels. CurrentScore covers
        // this level only.
        this.TotalScore += gainedPoints;
        this.CurrentScore += gainedPoints;

        // Type and action are both "score". HUD listens on that type.
        EventManager.Fire(new EventMessage(GameManager.EventTypeScore, GameManager.EventTypeScore));
    }

    /// <summary>
    /// Adds the multiplier.
    /// </summary>
    /// <param name="multiplier">The multiplier.</param>
    public void AddMultiplier(int multiplier)
    {
        this.Multiplier += multiplier;
        EventManager.Fire(new EventMessage(GameManager.EventTypeMultiplier, GameManager.EventTypeMultiplier));
    }

    /// <summary>
    /// Called when [enemy spawn].
    /// </summary>
    /// <param name="character">The character.</param>
    public void OnEnemySpawn(ICharacter character)
    {
        EventMessage msg = new EventMessage(GameManager.EventTypeEnemy, GameManager.ActionEnemySpawn);
        msg[GameManager.PropertyEnemy] = character;

        EventManager.Fire(msg);
    }

    /// <summary>
    /// Called when [enemy death].
    /// </summary>
    /// <param name="character">The character.</param>
    public void OnEnemyDeath(ICharacter character)
    {
        EventMessage msg = new EventMessage(GameManager.EventTypeEnemy, GameManager.ActionEnemyDeath);
        msg[GameManager.PropertyEnemy] = character;

        EventManager.Fire(msg);
    }

    /// <summary>
    /// Called when [enemy collided with player].
    /// </summary>
    public void OnEnemyCollidedWithPlayer()
    {
        // A beaten creature adds KillMultiplier (100) as base points, so it is scaled by the
        // multiplier and difficulty. The score event fires before the defeated event. The profile
        // counter is changed in memory; saving happens elsewhere.
        this.CreaturesBeaten += 1;
        this.AddScore(GameManager.KillMultiplier);
        
        EventMessage msg = new EventMessage(GameManager.EventTypeEnemy, GameManager.ActionEnemyDefeated);
        EventManager.Fire(msg);

        IncrementAccumulatedProperty("enemies-beaten", 1);
    }

    /// <summary>
    /// Called when [player death].
    /// </summary>
    /// <param name="player">The player.</param>
    public void OnPlayerDeath(Snake player)
    {
        IncrementAccumulatedProperty("player-death", 1);
        // Both flags are set, so RespawnPlayer or Unpause alone still leave Paused true.
        this.MenuPaused = true;
        this.Paused = true;

        // Duration is measured from the Time.time recorded in Start.
        AnalyticsEventLogger.SubmitLevelFailed(GameManager.LevelNumber,
                                               TimeSpan.FromSeconds(Time.time - this._lastLevelLoadTime));

        // Invoke finds the method by its name string, so renaming OnLevelCompleted stops this call
        // without a compile error. After 3 seconds, death leads to the same completion flow.
        this.Invoke("OnLevelCompleted", 3f);
    }

    public void SetSkin(string skin)
    {
        this.Skin = skin;
    }

    public void SetTrail(string trail)
    {
        this.Trail = trail;
    }
    #endregion

    #region Unity's default routines

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        // Profile reads come before Instance is set. Code that asks for Instance earlier gets the
        // result of FindObjectOfType.
        this.TotalScore = GameManager.GetAccumulatedPoints();

        this.Skin = ProfileManager.GetCurrentProfile().GetProfileProperty("snake-skin", "garden");
        this.Trail = ProfileManager.GetCurrentProfile().GetProfileProperty("snake-trail", "green");
        GameManager.Level = LevelMapping.GetLevelName(GameManager.LevelNumber);
        GameManager.Instance = this;
        this.ResetData();

        // Maps the collider's world x/z onto the Rect's x/y. For bounds min (-10, 0, -5) and size
        // (20, 1, 10), the Rect is (-10, -5, 20, 10). An unassigned _gameBoundary throws here.
        var bounds = this.GameBoundary.bounds;

        this.GameBounds = new Rect(bounds.min.x, bounds.min.z, bounds.size.x, bounds.size.z);
    }
    

    /// <summary>
    /// Start is called just before any of the
    /// Update methods is called the first time.
    /// </summary>
    private void Start()
    {
        // Start time for the level analytics durations in OnPlayerDeath and OnLevelCompleted.
        _lastLevelLoadTime = Time.time;

        EventMessage msg = new EventMessage(GameManager.EventTypeLevel, GameManager.ActionLevelStarted);
        EventManager.Fire(msg);

        var bounds = this.GameBoundary.bounds;
        var gameBounds = new Rect(bounds.min.x, bounds.min.z, bounds.size.x, bounds.size.z);

        // Pickups are placed within the x/z rect before the player spawns. The count comes from
        // the level parameters for this boundary.
        _pickupManager.Initialize(_levelParameters.GetNumberOfPickups(GameBoundary), gameBounds);
        _playerSpawn.Spawn();
    }
    #endregion  

    [SerializeField]
    private PlayerSpawn _playerSpawn;
    private float _lastLevelLoadTime;

    #region LevelSettings

    public static LevelSize GetDefaultLevelSize()
    {
        return LevelSize.Small;
    }

    public static void SetLevelSize(LevelSize levelSize)
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        profile.SetProfileProperty("level-size", (int)levelSize);
    }

    public static LevelSize GetLevelSize()
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        // Size is stored as an int. A missing key gives Small.
        return (LevelSize)profile.GetProfilePropertyAsInt("level-size", (int)GetDefaultLevelSize());
    }

    public static Difficulty GetDefaultDifficulty()
    {
        return Difficulty.Medium;
    }

    public static void SetDifficulty(Difficulty difficulty)
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        profile.SetProfileProperty("difficulty", (int)difficulty);
    }

    public static Difficulty GetDifficulty()
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        return (Difficulty)profile.GetProfilePropertyAsInt("difficulty", (int)GetDefaultDifficulty());
    }

    public static void SetLevelType(string levelType)
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        // The level is stored by number. Unknown names map to 0, and a null name throws in
        // ToUpper.
        profile.SetProfileProperty("level", LevelMapping.GetLevelNumber(levelType));
    }

    public static string GetLevelType()
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        // A missing key gives 0, and any number outside 0–2 maps back to "Grass".
        return LevelMapping.GetLevelName(profile.GetProfilePropertyAsInt("level", 0));
    }

    #endregion

    #region Level Management

    private void OnLevelCompleted()
    {
        // Steps, in order: persist total score, submit the high score, menu-pause and hide the
        // HUD, fire level-completed, set the profile high score, save profiles, show the menu, log
        // analytics.
        GameManager.SetAccumulatedPoints(TotalScore);
		OpenFeintService.SubmitHighScore(CurrentScore);
		Debug.Log("Submitted High Score");

        this.MenuPause();

        EventMessage msg = new EventMessage(GameManager.EventTypeLevel, GameManager.ActionLevelCompleted);
        EventManager.Fire(msg);
        
        Profile player = ProfileManager.GetCurrentProfile();
        player.SetHighScore(CurrentScore);
        ProfileManager.SaveProfiles();
        
        if (NextLevelMenuPrefab != null)
        {
            // The menu is spawned at the origin, rotated 90° about x. No menu is shown when the
            // prefab is unassigned, but everything else still runs.
            Instantiate(NextLevelMenuPrefab, Vector3.zero, Quaternion.AngleAxis(90f, Vector3.right));
        }
        AnalyticsEventLogger.SubmitLevelComplete(GameManager.LevelNumber, TimeSpan.FromSeconds(Time.time - this._lastLevelLoadTime));
    }

    private void RespawnPlayer()
    {
        // Clears only _paused. After OnPlayerDeath, MenuPaused stays set and Paused still reads
        // true.
        this.Paused = false;
        _playerSpawn.Spawn();
    }

    #endregion

    #region helper properties

    protected static void SetAccumulatedPoints(int points)
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        // The "score" key holds the running TotalScore, not a single level's score.
        profile.SetProfileProperty("score", points);
    }

    public static int GetAccumulatedPoints()
    {
        int accumulatedPoints = ProfileManager.GetCurrentProfile().GetProfilePropertyAsInt("score", 0);
        return accumulatedPoints;
    }

    #endregion

    private void OnApplicationQuit()
    {
        // Profiles are written and the analytics session is closed when the application quits.
        ProfileManager.SaveProfiles();

        AnalyticsEventLogger.EndSession();
    }

    /// <summary>
    /// Analytics sessions are opened and closed with the object's lifetime, one per level load.
    /// </summary>
    private void OnEnable()
    {
        AnalyticsEventLogger.InitializeSession();
    }

    private void OnDisable()
    {
        AnalyticsEventLogger.EndSession();
    }
    
    #region Profile style properties 

    public Texture2D GetHeadTexture()
    {
        return this.GetHeadTexture(this.Skin);
    }

    public Texture2D GetHeadTexture(string skin)
    {
        return this.GetSnakeTexture(skin, "head");
    }

    public Texture2D GetBodyTexture()
    {
        return this.GetBodyTexture(this.Skin);
    }

    public Texture2D GetBodyTexture(string skin)
    {
        return this.GetSnakeTexture(skin, "body");
    }

    public Texture2D GetTailTexture()
    {
        return this.GetTailTexture(this.Skin);
    }

    public Texture2D GetTailTexture(string skin)
    {
        return this.GetSnakeTexture(skin, "tail");
    }

    private Texture2D GetSnakeTexture(string skin, string part)
    {
        // For skin "garden" and part "head", the path is "snake-types/garden/garden-head". The
        // as-cast yields null when nothing loads or the asset is not a Texture2D.
        return Resources.Load(string.Format("snake-types/{0}/{0}-{1}", skin, part)) as Texture2D;
    }

    public GameObject GetTrailPrefab()
    {
        return this.GetTrailPrefab(this.Trail);
    }

    public GameObject GetTrailPrefab(string trail)
    {
        // For trail "green", the path is "prefabs/trails/Trail_green". The result is null when the
        // prefab is missing.
        return Resources.Load("prefabs/trails/Trail_" + trail, typeof(GameObject)) as GameObject;
    }
    #endregion

    public static void IncrementAccumulatedProperty(string propertyName, int amount)
    {
        Profile profile = ProfileManager.GetCurrentProfile();

        // Read-modify-write on the profile: a missing key counts as 0 before amount is added.
        profile.SetProfileProperty(propertyName, GetAccumulatedProperty(propertyName) + amount);
    }

    public static int GetAccumulatedProperty(string propertyName)
    {
        Profile profile = ProfileManager.GetCurrentProfile();
        int pointsAccum = profile.GetProfilePropertyAsInt(propertyName, 0);
        return pointsAccum;
    }
}
