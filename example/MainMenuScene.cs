// The host's main menu scene (index 0): what Unity's scene file would hold.
using UnityEngine;
using static Build;

/// <summary>
/// Builds the main menu scene: the menu with its camera and decoration, the loading screen, and
/// four sub-screens that are handed to MainMenu.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// The x shared by the menu, its camera and the drag bar, so the camera at z 10 faces the menu
    /// at z 0 straight on.
    /// </summary>
    private const float MenuX = 0.2225887f;
    /// <summary>
    /// The x shared by all four sub-screens (settings, style, tutorial and about), which therefore
    /// overlap and are all built inactive.
    /// </summary>
    private const float ScreenX = -19.75646f;

    public static void Create()
    {
        // Behind the menu, turned to face it: the game's menus are seen from the back.
        Camera menuCamera = Cam("Main Camera", null, new Vector3(MenuX, 0, 10), 5, 0);
        menuCamera.transform.rotation = Quaternion.Euler(0, 180, 0);
        menuCamera.tag = "MainCamera";
        // SetCameraAspect is given the camera it sits on.
        menuCamera.gameObject.AddComponent<SetCameraAspect>().Set("_camera", menuCamera);

        GameObject menu = Obj("MainMenu", null, MenuX, 0, 0, typeof(MenuInitializer));
        Text("Title", menu.transform, 0, 3.8f, "Snake");
        // Stacked from y 2.2 downward in steps of 0.9: Play at 2.2, Settings at 1.3, and the
        // sixth, Button_OpenFeint, at 2.2 - 4.5 = -2.3.
        string[] buttons = { "Button_Play", "Button_Settings", "Button_Style", "Button_Tutorial", "Button_AboutUs", "Button_OpenFeint" };
        for (int i = 0; i < buttons.Length; i++)
            Plane(buttons[i], menu.transform, 0, 2.2f - 0.9f * i, 2.4f, 0.6f);
        // A small square button low in the right corner of the menu, at local x 2.6 and y -4.4.
        Plane("AppStore", menu.transform, 2.6f, -4.4f, 0.8f, 0.8f).AddComponent<OpenAppStore>();

        // Sits at the menu's upper left; the animation is given three materials and starts with
        // _animating already true.
        GameObject snake = Obj("MenuSnake", menu.transform, -2, 3, 0, typeof(MeshRenderer), typeof(SnakeMenuAnimation));
        snake.GetComponent<SnakeMenuAnimation>().Set("_materials", new System.Collections.Generic.List<Material>
            { Mat("menu-snake-1"), Mat("menu-snake-2"), Mat("menu-snake-3") }).Set("_animating", true);

        // It has no parent, so its x is in world space. The two fields set directly below limit
        // its x to between -2 and 2.4.
        DragObject drag = Plane("DragObject", null, MenuX, -3.5f, 0.8f, 0.5f).AddComponent<DragObject>();
        drag._minX = -2f;
        drag._maxX = 2.4f;

        // The cloud starts on CloudStart and is given CloudTarget and speed 2. All three objects
        // share y 4.3 and z -1, so the path is horizontal, from x -5 to 6.
        Transform cloudStart = Obj("CloudStart", null, -5, 4.3f, -1).transform;
        Transform cloudTarget = Obj("CloudTarget", null, 6, 4.3f, -1).transform;
        Obj("Cloud", null, -5, 4.3f, -1, typeof(MeshRenderer), typeof(AnimateCloud)).GetComponent<AnimateCloud>()
            .Set("start", cloudStart).Set("target", cloudTarget).Set("_plane_mainmenu", menu).Set("_cloudMoveSpeed", 2f);

        // The camera at z 10 looks toward -z, so the hills at z -5 lie farther away than the trees
        // at -4 and get the lower speed, 0.5 against 1.5.
        ParallaxLayer[] layers =
        {
            Obj("Parallax_Hills", null, 0, -2, -5, typeof(MeshRenderer), typeof(ParallaxLayer)).GetComponent<ParallaxLayer>().Set("_parallaxSpeed", 0.5f),
            Obj("Parallax_Trees", null, 0, -3, -4, typeof(MeshRenderer), typeof(ParallaxLayer)).GetComponent<ParallaxLayer>().Set("_parallaxSpeed", 1.5f)
        };

        // Built at x 50 with its own camera as a child, hidden at once, and handed to MainMenu as
        // _levelLoading.
        GameObject loading = Obj("LevelLoading", null, 50, 0, 0);
        Cam("LoadingCamera", loading.transform, new Vector3(0, 0, -10), 5, 3);
        Text("LoadingText", loading.transform, 0, 0, "Loading...");
        loading.SetActiveRecursively(false);

        AdMobProvider adMob = Obj("AdMob", null, 0, 0, 0, typeof(AdMobProvider)).GetComponent<AdMobProvider>();
        Scenes.Common();

        // The sub-screens are built before MainMenu is added because its fields take them. They
        // are switched off only after MainMenu has its references.
        GameObject settings = SettingsScreen(menuCamera, menu);
        GameObject style = StyleScreen(menuCamera);
        GameObject tutorial = TutorialScreen(menuCamera, menu);
        // The about screen has no builder of its own: it is a text, a more-games button and a back
        // button under AboutUsMenu.
        GameObject about = Obj("Plane_AboutUsMenu", null, ScreenX, 0, 0, typeof(AboutUsMenu));
        about.GetComponent<AboutUsMenu>().Set("_menuCamera", menuCamera).Set("_mainMenu", menu);
        Text("AboutUs_Text", about.transform, 0, 2, "Made by a small studio");
        Plane("AboutUs_GetMoreGames", about.transform, 0, -2, 2.4f, 0.6f);
        Plane("Plane_AboutUs_Back", about.transform, 0, -4, 1.6f, 0.6f);

        menu.AddComponent<MainMenu>().Set("_plane_settingsmenu", settings).Set("_plane_stylemenu", style)
            .Set("_plane_tutorialmenu", tutorial).Set("_plane_aboutusmenu", about).Set("_menuCamera", menuCamera)
            .Set("_menu", menu).Set("_levelLoading", loading).Set("adMobProvider", adMob).Set("_parallaxLayers", layers);

        // Each screen is turned off together with its children, leaving the menu itself as the
        // active screen.
        foreach (GameObject screen in new[] { settings, style, tutorial, about })
            screen.SetActiveRecursively(false);
    }

    /// <summary>
    /// Two tab buttons sit above two containers, one for game options and one for sound sliders.
    /// SettingsMenu receives the menu, the camera and both containers.
    /// </summary>
    private static GameObject SettingsScreen(Camera menuCamera, GameObject menu)
    {
        GameObject settings = Obj("Plane_SettingsMenu", null, ScreenX, 0, 0);
        Transform root = settings.transform;
        Plane("Plane_Settings_Button_Game", root, -1, 3.5f, 1.8f, 0.6f);
        Plane("Plane_Settings_Button_Sound", root, 1, 3.5f, 1.8f, 0.6f);
        Plane("Plane_Settings_Back", root, 0, -4, 1.6f, 0.6f);

        GameObject game = Obj("GameContainer", root, 0, 0, 0);
        Plane("Plane_Settings_Tap", game.transform, -1, 2, 1.8f, 0.6f);
        Plane("Plane_Settings_Swipe", game.transform, 1, 2, 1.8f, 0.6f);
        string[] difficulties = { "Easy", "Medium", "Hard" };
        // The size names are the LevelSize names that end level scene names, such as "CityLarge".
        string[] sizes = { "Small", "Medium", "Large" };
        // Lays out three columns at x -2, 0 and 2, with difficulties on row y 0.5 and sizes on row
        // y -1. For example, i = 1 gives Plane_Settings_Difficulty_Medium and
        // Plane_Settings_LevelSize_Medium, both at x 0.
        for (int i = 0; i < 3; i++)
        {
            Plane("Plane_Settings_Difficulty_" + difficulties[i], game.transform, -2 + 2 * i, 0.5f, 1.8f, 0.6f);
            Plane("Plane_Settings_LevelSize_" + sizes[i], game.transform, -2 + 2 * i, -1, 1.8f, 0.6f);
        }

        GameObject sound = Obj("SoundContainer", root, 0, 0, 0);
        // Music goes above sound effects, and each slider's ScrollItem gets the property name
        // passed here.
        Slider("Slider_Music", sound.transform, 1.5f, "volume-music");
        Slider("Slider_Sfx", sound.transform, 0, "volume-sfx");

        settings.AddComponent<SettingsMenu>().Set("_mainMenu", menu).Set("_menuCamera", menuCamera)
            .Set("_gameContainer", game).Set("_soundContainer", sound);
        return settings;
    }

    /// <summary>
    /// The track is a 3 by 0.4 plane carrying the ScrollItem. The knob is a separate sibling at the
    /// same y, 0.1 along z toward the menu camera, and is given to ScrollItem as _slider.
    /// </summary>
    private static void Slider(string name, Transform parent, float y, string property)
    {
        GameObject track = Plane(name, parent, 0, y, 3, 0.4f);
        GameObject knob = Obj(name + "_Knob", parent, 0, y, 0.1f, typeof(MeshRenderer));
        // The sound managers' volume when none is saved.
        track.AddComponent<ScrollItem>().Set("_slider", knob.transform).Set("_property", property).Set("_defaultValue", 0.75f);
    }

    /// <summary>
    /// The three tab buttons start with their "off" textures. Each tab has an item array, a
    /// scrolling list with its own camera, and a style renderer above its button at y 4.
    /// </summary>
    private static GameObject StyleScreen(Camera menuCamera)
    {
        GameObject style = Obj("Plane_StyleMenu", null, ScreenX, 0, 0);
        Transform root = style.transform;
        Plane("Plane_Style_Back", root, 0, -4.3f, 1.6f, 0.6f);
        Renderer skinButton = Plane("Plane_Style_ButtonSnake", root, -1.5f, 2.8f, 1.4f, 0.6f, "menu/button_snake_off").renderer;
        Renderer trailButton = Plane("Plane_Style_ButtonTrail", root, 0, 2.8f, 1.4f, 0.6f, "menu/button_trail_off").renderer;
        Renderer levelButton = Plane("Plane_Style_ButtonLevel", root, 1.5f, 2.8f, 1.4f, 0.6f, "menu/button_level_off").renderer;

        // The fourth argument names the achievement that unlocks the item, matching those in
        // LevelScene.Achievements; the first item of each list uses "N/A".
        StyleItem[] skins =
        {
            Item("Garden Snake", "garden", StyleItemType.Skin, "N/A"),
            Item("City Snake", "city", StyleItemType.Skin, "snake_city"),
            Item("Neon Snake", "neon", StyleItemType.Skin, "snake_neon"),
            Item("Afro Snake", "afro", StyleItemType.Skin, "snake_afro")
        };
        StyleItem[] trails =
        {
            Item("Green Trail", "green", StyleItemType.Trail, "N/A"),
            Item("Yellow Trail", "yellow", StyleItemType.Trail, "trail_yellow"),
            Item("Fire Trail", "fire", StyleItemType.Trail, "trail_fire"),
            Item("Star Trail", "star", StyleItemType.Trail, "trail_star")
        };
        // Level internal names are capitalised like Scenes.Levels, which forms scene names, while
        // skins and trails are lower case like Scenes.Skins and Scenes.Trails.
        StyleItem[] levels =
        {
            Item("Grass", "Grass", StyleItemType.Level, "N/A"),
            Item("City", "City", StyleItemType.Level, "level_city"),
            Item("Neon", "Neon", StyleItemType.Level, "level_neon")
        };

        // A viewport rectangle in screen fractions, running from 0.05 to 0.95 in x and from 0.15
        // to 0.70 in y, shared by all three lists.
        Rect view = new Rect(0.05f, 0.15f, 0.9f, 0.55f);
        Transform skinRoot, trailRoot, levelRoot;
        // Each list sits at its own x, 10 units apart from the next and far from the screen at
        // ScreenX.
        ScrollPanel skinList = ScrollList("Skins", root, -40, view, 2.5f, out skinRoot);
        ScrollPanel trailList = ScrollList("Trails", root, -50, view, 2.5f, out trailRoot);
        ScrollPanel levelList = ScrollList("Levels", root, -60, view, 2.5f, out levelRoot);
        style.AddComponent<StyleItemController>()
            .Set("_skins", skins).Set("_trails", trails).Set("_levels", levels)
            .Set("_styleItemContainerPrefab", Scenes.ContainerPrefab)
            .Set("_skinRoot", skinRoot).Set("_trailRoot", trailRoot).Set("_levelRoot", levelRoot)
            .Set("_skinButton", skinButton).Set("_trailButton", trailButton).Set("_levelButton", levelButton)
            .Set("_skinStyle", Obj("Plane_Style_SkinStyle", root, -1.5f, 4, 0, typeof(MeshRenderer)).renderer)
            .Set("_trailStyle", Obj("Plane_Style_TrailStyle", root, 0, 4, 0, typeof(MeshRenderer)).renderer)
            .Set("_levelStyle", Obj("Plane_Style_LevelStyle", root, 1.5f, 4, 0, typeof(MeshRenderer)).renderer)
            .Set("_menuCamera", menuCamera).Set("_lockIcon", Tex("lock"))
            .Set("_activeBackground", Tex("item_active")).Set("_inactiveBackground", Tex("item_inactive"))
            .Set("_lockedBackground", Tex("item_locked"))
            .Set("_bodyScroll", skinList).Set("_trailScroll", trailList).Set("_levelScroll", levelList);
        return style;
    }

    /// <summary>
    /// A vertical list far from the menu, seen through its own camera in part of the screen. The
    /// list's root is where the camera starts: the top of the list.
    /// </summary>
    private static ScrollPanel ScrollList(string name, Transform parent, float x, Rect view, float size, out Transform listRoot)
    {
        Camera camera = Cam("ScrollPanel_" + name, parent, Vector3.zero, size, 1);
        // Cam gets the zero vector, and then the world position is set directly. The parent screen
        // sits at ScreenX, so this puts the camera at world x (for example -40) instead of at an
        // offset from the screen; the root below is placed the same way.
        camera.transform.position = new Vector3(x, 0, -10);
        camera.rect = view;
        listRoot = Obj(name + "Root", parent, 0, 0, 0).transform;
        listRoot.position = new Vector3(x, 0, 0);
        // The ScrollPanel sits on the camera object and is returned for the screen's controller.
        return camera.gameObject.AddComponent<ScrollPanel>();
    }

    /// <summary>
    /// Used for both style and tutorial items. For "fire" the textures are "style/fire" and
    /// "style/fire_header", and the locked text reads "Locked behind trail_fire".
    /// </summary>
    public static StyleItem Item(string title, string name, StyleItemType type, string achievement)
    {
        return Data<StyleItem>("_title", title, "_internalName", name, "_type", type,
            "_description", "Unlocked", "_lockedDescription", "Locked behind " + achievement,
            "_achievement", achievement, "_texture", Tex("style/" + name), "_headerTexture", Tex("style/" + name + "_header"));
    }

    /// <summary>
    /// Builds three text slides under one Slideshow, Prev, Play and Next buttons, a back button,
    /// and a shorter scrolling list of the four pickups.
    /// </summary>
    private static GameObject TutorialScreen(Camera menuCamera, GameObject menu)
    {
        GameObject tutorial = Obj("Plane_TutorialMenu", null, ScreenX, 0, 0);
        Transform root = tutorial.transform;
        SlideshowItem[] slides = new SlideshowItem[3];
        GameObject slideshow = Obj("Slideshow", root, 0, 2.5f, 0);
        string[] texts = { "Swipe or tap to steer", "Eat pickups to score", "Beat the other snakes" };
        // The slides are named "Slide 1" to "Slide 3" and kept in order in the array that
        // Slideshow receives.
        for (int i = 0; i < slides.Length; i++)
            slides[i] = Text("Slide " + (i + 1), slideshow.transform, 0, 0, texts[i]).gameObject.AddComponent<SlideshowItem>();
        Slideshow show = slideshow.AddComponent<Slideshow>().Set("_items", slides);

        Plane("Tutorial Prev", root, -1.6f, -3.2f, 1.2f, 0.6f);
        Plane("Tutorial Play", root, 0, -3.2f, 1.2f, 0.6f);
        Plane("Tutorial Next", root, 1.6f, -3.2f, 1.2f, 0.6f);
        Plane("Plane_Tutorial_Back", root, 0, -4.3f, 1.6f, 0.6f);

        Transform scrollRoot;
        // Placed at x -70, apart from the style lists at -40 to -60. Its viewport spans y 0.3 to
        // 0.6, with a size of 1.5 instead of 2.5.
        ScrollPanel list = ScrollList("Tutorial", root, -70, new Rect(0.05f, 0.3f, 0.9f, 0.3f), 1.5f, out scrollRoot);
        // The internal names match the property names of the item achievements in LevelScene, such
        // as "throwingstar", and every item uses "N/A" as its achievement.
        StyleItem[] items =
        {
            Item("Throwing Star", "throwingstar", StyleItemType.Skin, "N/A"),
            Item("Tracksuit", "tracksuit", StyleItemType.Skin, "N/A"),
            Item("Train Tracks", "traintracks", StyleItemType.Skin, "N/A"),
            Item("Vintage Camera", "vintagecamera", StyleItemType.Skin, "N/A")
        };
        tutorial.AddComponent<TutorialMenu>().Set("_mainMenu", menu).Set("_menuCamera", menuCamera).Set("_slideShow", show)
            .Set("_styleItemContainerPrefab", Scenes.ContainerPrefab).Set("_scrollPanel", list)
            .Set("_items", items).Set("_scrollRoot", scrollRoot).Set("_background", Tex("item_inactive"));
        return tutorial;
    }
}
