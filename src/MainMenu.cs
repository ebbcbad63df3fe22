/*
 * Runs the main menu scene. Start locks screen rotation, caches the submenu scripts, shows a
 * bottom banner and sets up the parallax layers, and LateUpdate then handles input every frame. A
 * press on the main menu, when no submenu is sliding, picks the clicked button by name and opens a
 * submenu, the service dashboard, or the game through PerformPlay. CurrentMenu is a static string
 * that names the open menu, and "main" is the only value in which clicks are taken and quitting is
 * allowed. PerformPlay shows the tutorial instead of the level when the profile's stored tutorial
 * version differs from the current one.
 */
using UnityEngine;
using System;

public class MainMenu : MonoBehaviour 
{
    [SerializeField]
	private GameObject _plane_settingsmenu;
	[SerializeField]
    private GameObject _plane_stylemenu;
	[SerializeField]
    private GameObject _plane_tutorialmenu;
	[SerializeField]
    private GameObject _plane_aboutusmenu;

    [SerializeField]
    private Camera _menuCamera;
    [SerializeField]
    private Transform source;
    [SerializeField]
    private Transform target;

	[SerializeField]
	private GameObject _menu;
    [SerializeField]
    private GameObject _levelLoading;
    [SerializeField]
    private AdMobProvider adMobProvider;

    /// <summary>
    /// Static so other scripts can read or set it; the values set here are "main", "settings",
    /// "style", "tutorial" and "aboutus".
    /// </summary>
    public static string CurrentMenu { get; set; }
    [SerializeField]
    private ParallaxLayer[] _parallaxLayers;
    private float _initialCamPosition;

	private IAdMob admob;
    Vector2 GUIPos;
    private SettingsMenu settingsMenuScript;
    private TutorialMenu tutorialMenuScript;
    private AboutUsMenu aboutUsMenuScript;
    private StyleItemController styleMenuController;

    private int _currentY;
    private int _targetY;
	private Transform[] transforms;

    [SerializeField]
    private Color color;

    private bool hasHiddenGameFeedYet;

    /// <summary>
    /// Starts as "main" so that quitting works from the very first frame.
    /// </summary>
    private string menuOfLastFrame = "main";

	void Start () 
	{
        OpenFeintService.InitializeSession();

        // Turning off all four autorotate flags keeps the screen in its current orientation.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;

        CurrentMenu = "main";
		
		// Cached once, so GetTransformByName cannot find children added after Start.
		transforms = GetComponentsInChildren<Transform>();
        settingsMenuScript = _plane_settingsmenu.GetComponent<SettingsMenu>();
        styleMenuController = _plane_stylemenu.GetComponentInChildren<StyleItemController>();
        tutorialMenuScript = _plane_tutorialmenu.GetComponent<TutorialMenu>();
        aboutUsMenuScript = _plane_aboutusmenu.GetComponent<AboutUsMenu>();

        // The banner is created here and destroyed in PerformPlay just before the level loads.
        admob = adMobProvider.getInterface();
		admob.createBottomBanner();
		
        aboutUsMenuScript = _plane_aboutusmenu.GetComponent<AboutUsMenu>();
        
        // Compiles all shaders up front, moving that cost into scene start.
        Shader.WarmupAllShaders();

        // set up the parallax layers
        float initialCamPosition = _menuCamera.transform.position.x;
        // Each layer stores the camera x at this moment as its reference, and its later offsets
        // are measured from it.
        foreach (ParallaxLayer layer in _parallaxLayers)
        {
            layer.Init(initialCamPosition);
        }
    }
    
    /// <summary>
    /// The analytics session is opened and closed with the menu, as GameManager does for a level.
    /// </summary>
    private void OnEnable()
    {
        AnalyticsEventLogger.InitializeSession();
    }

    private void OnDisable()
    {
        AnalyticsEventLogger.EndSession();
    }

    private void LateUpdate()
    {
        // Runs on the first LateUpdate only.
        if (!hasHiddenGameFeedYet)
        {
            hasHiddenGameFeedYet = true;
            OpenFeintService.HideGameFeed();
        }

        if (CurrentMenu == "main")
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Clicks are ignored while a submenu is still sliding, so a second menu cannot
                // open mid-animation.
                if (!AMenuIsMoving())
                {
                    MoveSnakeToClickedMenuItem();
                }
            }
        }

        // Quit only from the main menu, and not when the same key has just closed a submenu;
        // profiles are saved first because Application.Quit ends the app.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Q))
        {
            if (CurrentMenu == "main" && menuOfLastFrame == "main")
            {
                Debug.Log("Quitting game");
                ProfileManager.SaveProfiles();
                Application.Quit();
                return;
            }
        }
        // Written after the quit check, so the next frame compares against this frame's menu.
        menuOfLastFrame = CurrentMenu;

        // The layers are repositioned every frame from the camera's current x.
        float cameraPos = _menuCamera.transform.position.x;
        foreach (ParallaxLayer layer in _parallaxLayers)
        {
            layer.UpdatePosition(cameraPos);
        }
    }

    /// <summary>
    /// Linear scan that returns the first child with this name in hierarchy order, or null if there
    /// is none.
    /// </summary>
    private Transform GetTransformByName(string name)
	{
		foreach(Transform trans in transforms)
		{
			if(trans.name == name)
				return trans;
		}
		return null;
	}

    public void PerformPlay()
    {
        // check for show tutorial
        string currentTutorialVersion = ProfileManager.GetCurrentProfile().GetProfileProperty("tutorial-version");
        // Any mismatch sends the player to the tutorial instead of the level; the stored version
        // is then updated, so this happens once per new version.
        if (currentTutorialVersion != TutorialMenu.TutorialVersion)
        {
            DeactivateAllMenus();

            CurrentMenu = "tutorial";
            _plane_tutorialmenu.SetActiveRecursively(true);

            tutorialMenuScript.ShowInstantly();

            // update the current tutorial version
            ProfileManager.GetCurrentProfile().SetProfileProperty("tutorial-version", TutorialMenu.TutorialVersion);
            ProfileManager.SaveProfiles();

            // submit any missed achievements
            foreach (string achievement in ProfileManager.GetCurrentProfile().GetAchievements())
            {
                // submit the achievement to OpenFeint
                int id = AchievementMapping.GetId(achievement);
                Debug.Log(achievement + "   " + id);
                // Achievements that map to id 0 are logged but not submitted.
                if (id != 0)
                {
                    OpenFeintService.SubmitAchievement(id);
                }
            }
        }
        else
        {
			admob.destroyBanner();

            // Hides the whole hierarchy under the menu camera's root and the menu itself, then
            // shows the loading screen.
            _menuCamera.transform.root.gameObject.SetActiveRecursively(false);
            _menu.SetActiveRecursively(false);
            _levelLoading.SetActiveRecursively(true);

            // The loading camera is forced to an aspect of 2:3, so its width is two thirds of its
            // height.
            _levelLoading.GetComponentInChildren<Camera>().aspect = 2f / 3f;

            GameManager.LoadLevel();
        }
    }

	void MoveSnakeToClickedMenuItem()
	{
		GameObject gameObject = Utils.GetClickedMenuItem();
        // Only names that contain "Button_" count, and any name that contains "Text_SnakeShowDown"
        // is excluded even if it also contains "Button_".
        if (gameObject != null && gameObject.name.IndexOf("Button_") != -1 && gameObject.name.IndexOf("Text_SnakeShowDown") == -1)
		{
            // Every submenu is closed and CurrentMenu reset to "main" before the switch, so an
            // unmatched button name just leaves the main menu showing.
            DeactivateAllMenus();

            switch (gameObject.name)
            {
                case "Button_Play":
                    PerformPlay();
                    break;
                case "Button_Settings":
                    ShowSettingsMenu();
                    break;
                case "Button_Style":
                    ShowStyleMenu();
                    break;
                case "Button_Tutorial":
                    ShowTutorialMenu();
                    break;
                case "Button_AboutUs":
                    ShowAboutUsMenu();
                    break;
                // The dashboard opens without changing CurrentMenu, so clicks keep reaching the
                // main menu.
                case "Button_OpenFeint":
                    ShowOpenFeintWindow();
                    break;
            }
        }
	}

    /// <summary>
    /// Resets CurrentMenu as well as hiding the four submenu planes; each Show method sets
    /// CurrentMenu again after this.
    /// </summary>
    private void DeactivateAllMenus()
    {
        CurrentMenu = "main";

        // deactivate menus
        _plane_settingsmenu.SetActiveRecursively(false);
        _plane_stylemenu.SetActiveRecursively(false);
        _plane_tutorialmenu.SetActiveRecursively(false);
        _plane_aboutusmenu.SetActiveRecursively(false);
    }

    private void ShowOpenFeintWindow()
    {
        OpenFeintService.ShowDashboard();
    }

    private void ShowSettingsMenu()
    {
        CurrentMenu = "settings";

        _plane_settingsmenu.SetActiveRecursively(true);
        settingsMenuScript.ShowMenu();
    }

    private void ShowStyleMenu()
    {
        CurrentMenu = "style";

        _plane_stylemenu.SetActiveRecursively(true);
        styleMenuController.ShowMenu();
    }

    private void ShowTutorialMenu()
    {
        // update the current tutorial version so when you play for the first time, it doesnt show you anything
        ProfileManager.GetCurrentProfile().SetProfileProperty("tutorial-version", TutorialMenu.TutorialVersion);
        ProfileManager.SaveProfiles();

        CurrentMenu = "tutorial";

        _plane_tutorialmenu.SetActiveRecursively(true);
        tutorialMenuScript.ShowMenu();
    }

    private void ShowAboutUsMenu()
    {
        CurrentMenu = "aboutus";

        _plane_aboutusmenu.SetActiveRecursively(true);

        // An analytics event is logged every time this menu opens.
        AnalyticsEventLogger.SubmitShowAboutUs();
        aboutUsMenuScript.ShowMenu();
    }

    private bool AMenuIsMoving()
    {
        // Any single submenu reporting motion blocks new clicks.
        if (settingsMenuScript._moving || tutorialMenuScript._moving || aboutUsMenuScript._moving || styleMenuController.Moving)
        {
            return true;
        }

        return false;
    }
}
