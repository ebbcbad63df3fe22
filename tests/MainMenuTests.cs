/*
 * Drives the main menu scene through Host clicks, mouse moves and key presses. It checks which
 * submenu is open, where the main camera has moved, which textures buttons show, what the profile
 * saves to profiles.json, and what calls TestGame.Output records. Submenus are reached by moving
 * the camera sideways, so tests wait about 2 units after opening or closing one before reading
 * positions. ScreenX is the camera x expected with a submenu open, and 0.2225887 the x back on the
 * main screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    private const float ScreenX = -19.75646f;

    private static string SavedProfile()
    {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, "profiles.json"));
    }

    private static string Texture(string name)
    {
        // Returns the name of the main texture on the named object's material, which is how
        // buttons show their on or off state.
        return GameObject.Find(name).renderer.material.mainTexture.name;
    }

    private static float CameraX
    {
        get { return Camera.main.transform.position.x; }
    }

    [Fact]
    public void OpeningTheMenuStartsTheNetworkSessionAndTheBanner()
    {
        TestGame.Start();
        // A short wait lets the menu's start-up calls write their lines to the output.
        Host.Wait(0.1f);
        string log = TestGame.Output.ToString();
        Assert.Contains("OpenFeint: session started", log);
        Assert.Contains("AdMob: bottom banner created", log);
        Assert.Contains("OpenFeint: game feed hidden", log);
        Assert.Equal("main", MainMenu.CurrentMenu);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayTheFirstTimeShowsTheTutorialAtOnceAndSavesItsVersion()
    {
        TestGame.Start();
        // Without a saved tutorial version, Play opens the tutorial in the menu scene rather than
        // loading a level, and saves the current version at once.
        Host.Click("Button_Play");
        Assert.Equal("tutorial", MainMenu.CurrentMenu);
        Assert.Equal(ScreenX, CameraX, 3);
        Assert.Contains("\"tutorial-version\":\"" + TutorialMenu.TutorialVersion + "\"", SavedProfile());
        Assert.Equal("MainMenu", TestGame.Scene);
    }

    [Fact]
    public void PlayAgainLoadsTheLevelOfTheProfilesLevelAndSize()
    {
        TestGame.Start();
        ProfileManager.GetCurrentProfile().SetProfileProperty("tutorial-version", TutorialMenu.TutorialVersion);
        GameManager.SetLevelType("City");
        GameManager.SetLevelSize(LevelSize.Large);
        // With the tutorial marked as seen, Play loads the scene named from level type plus size,
        // CityLarge, and the banner is destroyed.
        Host.Click("Button_Play");
        Assert.Equal("CityLarge", TestGame.Scene);
        Assert.Equal(1, GameManager.LevelNumber);
        Assert.Contains("AdMob: banner destroyed", TestGame.Output.ToString());
    }

    [Fact]
    public void SettingsTabsControlsDifficultyAndSizeAreSavedAndShown()
    {
        TestGame.Start();
        Host.Click("Button_Settings");
        Host.Wait(2);
        Assert.Equal(ScreenX, CameraX, 3);
        Assert.Equal("swipe_on", Texture("Plane_Settings_Swipe"));

        // Choosing an option turns its texture to _on and its neighbour's to _off.
        Host.Click("Plane_Settings_Tap");
        Assert.Equal("tap_on", Texture("Plane_Settings_Tap"));
        Assert.Equal("swipe_off", Texture("Plane_Settings_Swipe"));
        Host.Click("Plane_Settings_Difficulty_Easy");
        Assert.Equal("easy_on", Texture("Plane_Settings_Difficulty_Easy"));
        Assert.Equal("medium_off", Texture("Plane_Settings_Difficulty_Medium"));
        Host.Click("Plane_Settings_LevelSize_Medium");
        Assert.Equal("medium_on", Texture("Plane_Settings_LevelSize_Medium"));
        Assert.Equal("small_off", Texture("Plane_Settings_LevelSize_Small"));

        // The Sound tab replaces the game settings, so Plane_Settings_Tap is gone and the music
        // slider appears.
        Host.Click("Plane_Settings_Button_Sound");
        Assert.Equal("button_sound_on", Texture("Plane_Settings_Button_Sound"));
        Assert.Null(GameObject.Find("Plane_Settings_Tap"));
        Assert.NotNull(GameObject.Find("Slider_Music"));
        Host.Click("Plane_Settings_Button_Game");
        Assert.NotNull(GameObject.Find("Plane_Settings_Tap"));

        // Back saves the profile: tap control, Easy stored as 0 and Medium size as 1, all as
        // strings.
        Host.Click("Plane_Settings_Back");
        Assert.Equal("main", MainMenu.CurrentMenu);
        string saved = SavedProfile();
        Assert.Contains("\"control-type\":\"tap\"", saved);
        Assert.Contains("\"difficulty\":\"0\"", saved);
        Assert.Contains("\"level-size\":\"1\"", saved);
        Host.Wait(2);
        Assert.Equal(0.2225887f, CameraX, 3);
    }

    [Fact]
    public void VolumeSliderStoresItsValueAndTheReleaseAppliesIt()
    {
        TestGame.Start();
        Host.Click("Button_Settings");
        Host.Wait(2);
        Host.Click("Plane_Settings_Button_Sound");
        Vector3 slider = Host.ScreenPoint("Slider_Music").Value;
        Bounds track = GameObject.Find("Slider_Music").collider.bounds;

        // The knob starts three quarters of the way from the track's max x toward its min x.
        Assert.Equal(Mathf.Lerp(track.max.x, track.min.x, 0.75f), GameObject.Find("Slider_Music_Knob").transform.position.x, 3);

        // The menu is seen from the back: the track's right end on screen is full volume.
        float right = Mathf.Max(Camera.main.WorldToScreenPoint(track.min).x, Camera.main.WorldToScreenPoint(track.max).x);
        Host.Mouse(slider.x, slider.y, true);
        Host.Mouse(right - 1, slider.y, true);
        // Dragging to the right end stores 1 in the profile at once, but the music volume stays at
        // 0.75 until the release.
        float stored = ProfileManager.GetCurrentProfile().GetProfilePropertyAsFloat("volume-music", 0);
        Assert.Equal(1f, stored);
        Assert.Equal(0.75f, TestGame.Find<MusicManager>().audio.volume, 3);
        Host.Execute("release");
        Assert.Equal(1f, TestGame.Find<MusicManager>().audio.volume);
    }

    [Fact]
    public void StyleListsOpenUnlockedItemsAreChosenAndLockedOnesRefused()
    {
        TestGame.Start();
        Host.Click("Button_Style");
        Host.Wait(2);
        Host.Click("Plane_Style_ButtonTrail");
        Assert.Equal("button_trail_on", Texture("Plane_Style_ButtonTrail"));
        Assert.NotNull(GameObject.Find("ScrollPanel_Trails"));
        Assert.Null(GameObject.Find("ScrollPanel_Skins"));

        // Clicking a locked trail shows item_locked and leaves snake-trail unset.
        Host.Click("Yellow Trail");
        Assert.Equal("item_locked", Texture("Yellow Trail"));
        Assert.Null(ProfileManager.GetCurrentProfile().GetProfileProperty("snake-trail"));

        Host.Click("Plane_Style_ButtonLevel");
        Host.Click("Grass");
        Assert.Equal("item_active", Texture("Grass"));
        Host.Click("Plane_Style_ButtonSnake");
        // An unlocked skin is stored as snake-skin, and the header texture follows it.
        Host.Click("Garden Snake");
        Assert.Equal("garden", ProfileManager.GetCurrentProfile().GetProfileProperty("snake-skin"));
        Assert.Equal("style/garden_header", Texture("Plane_Style_SkinStyle"));

        // Back writes the chosen skin to profiles.json.
        Host.Click("Plane_Style_Back");
        Assert.Equal("main", MainMenu.CurrentMenu);
        Assert.Contains("\"snake-skin\":\"garden\"", SavedProfile());
    }

    [Fact]
    public void StyleMenuRowsChooseTheTrailUnlessLocked()
    {
        TestGame.Start();
        // The profile starts on the fire trail, so a change to green is visible.
        ProfileManager.GetCurrentProfile().SetProfileProperty("snake-trail", "fire");
        // The main camera is moved to y 1000, away from the objects built here.
        Camera.main.transform.position = new Vector3(0, 1000, -10);
        // A StyleMenu is built by hand with its private fields set by name; one scroll camera,
        // turned 90 degrees about x to look down, serves as both its cameras.
        Engine.Setup(() =>
        {
            GameObject text = Build.Text("RowText", null, 0, -50, "").gameObject;
            Build.Obj("Plane_Style_BodyStyle", null, 0, -50, 0, typeof(MeshRenderer));
            Build.Obj("Plane_Style_TrailStyle", null, 0, -50, 0, typeof(MeshRenderer));
            Camera scroll = Build.Cam("StyleScroll", null, new Vector3(520, 10, -3), 2.5f, 5);
            scroll.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
            GameObject root = Build.Obj("OldStyleMenu", null, 500, 0, 0);
            root.AddComponent<StyleMenu>().Set("_scrollCamera", scroll).Set("_menuCamera", scroll)
                .Set("_bodyHolder", Build.Obj("Bodies", root.transform, 0, 0, 0))
                .Set("_trailHolder", Build.Obj("Trails", root.transform, 0, 0, 0))
                .Set("_titleTextBlackPrefab", text).Set("_titleTextWhitePrefab", text);
        });
        Host.Wait(0.1f);
        Assert.Equal("fire", ProfileManager.GetCurrentProfile().GetProfileProperty("snake-trail"));

        // Rows lie 0.48 apart, seen from above: the first (green) and the last (smoke, locked).
        Host.Mouse(160, 38, true);
        Host.Mouse(160, 38, false);
        Assert.Equal("green", ProfileManager.GetCurrentProfile().GetProfileProperty("snake-trail"));
        // The press at y 432 falls on the locked smoke row, so the trail stays green.
        Host.Mouse(160, 432, true);
        Host.Mouse(160, 432, false);
        Assert.Equal("green", ProfileManager.GetCurrentProfile().GetProfileProperty("snake-trail"));
    }

    [Fact]
    public void TutorialSlidesMoveAndPlayAndBackWork()
    {
        TestGame.Start();
        Host.Click("Button_Tutorial");
        Host.Wait(2);
        Slideshow slides = TestGame.Find<Slideshow>();
        Assert.NotNull(GameObject.Find("Slide 1"));
        // Two Next clicks make Current 2, the third slide; only the current slide exists, so Slide
        // 1 is gone.
        Host.Click("Tutorial Next");
        Host.Click("Tutorial Next");
        Assert.Equal(2, slides.Current);
        Assert.NotNull(GameObject.Find("Slide 3"));
        Assert.Null(GameObject.Find("Slide 1"));
        Host.Click("Tutorial Prev");
        Assert.NotNull(GameObject.Find("Slide 2"));

        Host.Click("Plane_Tutorial_Back");
        Assert.Equal("main", MainMenu.CurrentMenu);
        Host.Wait(2);
        Host.Click("Button_Tutorial");
        Host.Wait(2);
        // Reopening the tutorial and pressing Play loads the small grass level.
        Host.Click("Tutorial Play");
        Assert.Equal("GrassSmall", TestGame.Scene);
    }

    [Fact]
    public void AboutBackReturnsAndTheMoreGamesLinkOpens()
    {
        TestGame.Start();
        Host.Click("Button_AboutUs");
        Host.Wait(2);
        // The more-games link goes through Application.OpenURL, which the output records.
        Host.Click("AboutUs_GetMoreGames");
        Assert.Contains("Application.OpenURL", TestGame.Output.ToString());
        Host.Click("Plane_AboutUs_Back");
        Assert.Equal("main", MainMenu.CurrentMenu);
        Host.Wait(2);
        Assert.Equal(0.2225887f, CameraX, 3);
    }

    [Fact]
    public void DashboardAppStoreAndQuit()
    {
        TestGame.Start();
        Host.Click("Button_OpenFeint");
        Assert.Contains("OpenFeint: dashboard shown", TestGame.Output.ToString());
        Host.Click("AppStore");
        Assert.Contains("Application.OpenURL http://www.gamestudio.example", TestGame.Output.ToString());

        // Escape on a submenu only closes it.
        Host.Click("Button_Settings");
        Host.Wait(2);
        Host.Execute("key Escape");
        Assert.False(Engine.QuitRequested);
        Assert.Equal("main", MainMenu.CurrentMenu);
        Host.Wait(2);

        // Hard is set just before quitting: Escape on the main menu requests quit and saves the
        // profile, with Hard stored as 2.
        GameManager.SetDifficulty(Difficulty.Hard);
        Host.Execute("key Escape");
        Assert.True(Engine.QuitRequested);
        Assert.Contains("\"difficulty\":\"2\"", SavedProfile());
    }

    [Fact]
    public void DraggedObjectFollowsTheMouseOnXWithinItsBounds()
    {
        TestGame.Start();
        GameObject drag = GameObject.Find("DragObject");
        Vector3 start = Host.ScreenPoint("DragObject").Value;
        Host.Mouse(start.x, start.y, true);
        // The drag moves 24 pixels right and 40 up, yet only x changes, by -0.5, and y stays -3.5.
        // Because the menu is seen from the back, moving right on screen lowers world x.
        Host.Mouse(start.x + 24, start.y + 40, true);
        Assert.Equal(0.2225887f - 0.5f, drag.transform.position.x, 2);
        Assert.Equal(-3.5f, drag.transform.position.y, 3);
        // Screen x 0 lies past the limit, so x stops at DragObject._maxX.
        Host.Mouse(0, start.y, true);
        Assert.Equal(drag.GetComponent<DragObject>()._maxX, drag.transform.position.x, 3);
        Host.Execute("release");
    }

    [Fact]
    public void CloudCrossesAndStartsAgain()
    {
        TestGame.Start();
        Transform cloud = GameObject.Find("Cloud").transform;
        float farthest = cloud.position.x;
        bool restarted = false;
        // Over 450 frames the cloud must pass x 5 and, on some frame, jump back to a smaller x.
        for (int i = 0; i < 450; i++)
        {
            float before = cloud.position.x;
            Engine.Frame();
            farthest = Mathf.Max(farthest, cloud.position.x);
            restarted |= cloud.position.x < before;
        }
        Assert.True(farthest > 5);
        Assert.True(restarted);
    }

    [Fact]
    public void ParallaxLayersFollowTheCameraAndTheMenuSnakeAnimates()
    {
        TestGame.Start();
        Host.Wait(0.1f);
        Transform hills = GameObject.Find("Parallax_Hills").transform;
        float start = hills.position.x;
        Material first = GameObject.Find("MenuSnake").renderer.sharedMaterial;
        Host.Click("Button_Settings");
        Host.Wait(2);
        // The camera moves by about -19.98, and the hills by (ScreenX - 0.2225887) * (0.5 - 1)
        // subtracted, about -9.99: half as far in the same direction.
        Assert.Equal(start - (ScreenX - 0.2225887f) * (0.5f - 1f), hills.position.x, 2);
        // By then the menu snake's shared material has changed, so its animation has moved on.
        Assert.NotSame(first, GameObject.Find("MenuSnake").renderer.sharedMaterial);
    }
}
