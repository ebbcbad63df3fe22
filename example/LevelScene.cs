// The host's level scenes, one for each level and LevelSize (e.g. "GrassSmall"): what Unity's
// scene files would hold. The level lies on x and z from the origin; its bounds grow with size.
using UnityEngine;
using static Build;

/// <summary>
/// Builds a level scene in code, object by object, for the level scene names that Scenes.Install
/// registers.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Reads the size from the end of the name and lays out every object from the derived width and
    /// height. It then wires the managers; GameManager comes last because it takes the boundary,
    /// pickups, HUD and spawn built above.
    /// </summary>
    public static void Create(string name)
    {
        // Small stays when no LevelSize name ends the scene name; otherwise the last matching
        // value in enum order wins, so "GrassLarge" gives Large.
        LevelSize size = LevelSize.Small;
        foreach (LevelSize each in System.Enum.GetValues(typeof(LevelSize)))
            if (name.EndsWith(each.ToString()))
                size = each;
        // Both bounds grow linearly with the size's value: for a value of 1, width is 16 + 8 = 24
        // and height is 24 + 12 = 36.
        float width = 16 + 8 * (int)size;
        float height = 24 + 12 * (int)size;

        GameObject boundary = Obj("GameBoundary", null, 0, 0, 0, typeof(BoxCollider));
        // Layer 2 is left out of Physics.DefaultRaycastLayers, so rays cast with the default mask
        // pass through this box rather than stopping on it.
        boundary.layer = LayerMask.NameToLayer("Ignore Raycast");
        // Centring the box at half the width and height makes it span 0 to width on x and 0 to
        // height on z, with the level's corner at the origin.
        boundary.GetComponent<BoxCollider>().center = new Vector3(width / 2, 0, height / 2);
        boundary.GetComponent<BoxCollider>().size = new Vector3(width, 1, height);

        // Over the middle of the level in x and a quarter of the way up in z, the same x and z as
        // the player spawn. The rotation two lines down turns it to look straight down onto the
        // x–z plane.
        Camera mainCamera = Cam("Main Camera", null, new Vector3(width / 2, 10, height / 4), 5, 0);
        mainCamera.tag = "MainCamera";
        mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        // Both effects start disabled; ImageEffectHelper receives their names and their components
        // in the same order, "sepia" first and "noise" second.
        MonoBehaviour[] effects = { mainCamera.gameObject.AddComponent<SepiaToneEffect>(), mainCamera.gameObject.AddComponent<NoiseEffect>() };
        foreach (MonoBehaviour effect in effects)
            effect.enabled = false;
        mainCamera.gameObject.AddComponent<ImageEffectHelper>().Set("_effectNames", new[] { "sepia", "noise" }).Set("_effects", effects);

        // Makes 2 + size obstacles, alternating between a quarter and three quarters of the width
        // and stepping up in z by 0.15 of the height from the middle. With height 36, i = 0, 1 and
        // 2 sit at z 18, 23.4 and 28.8.
        for (int i = 0; i < 2 + (int)size; i++)
        {
            GameObject obstacle = Obj("Obstacle", null, width * (i % 2 == 0 ? 0.25f : 0.75f), 0, height * (0.5f + 0.15f * i),
                typeof(MeshRenderer), typeof(BoxCollider), typeof(Obstacle));
            obstacle.renderer.sharedMaterial = Mat("obstacle");
        }

        // The prefabs are read from Scenes' properties, which hold what Scenes.CreatePrefabs
        // built.
        PickupManager pickups = Obj("PickupManager", null, 0, 0, 0).AddComponent<PickupManager>().Set("_pickupPrefabs", Scenes.PickupPrefabs);
        PlayerSpawn spawn = Obj("PlayerSpawn", null, width / 2, 0, height / 4).AddComponent<PlayerSpawn>().Set("_playerPrefab", Scenes.PlayerPrefab);
        Obj("EnemySpawn", null, 0, 0, 0).AddComponent<EnemySpawn>().Set("_enemyPrefab", Scenes.EnemyPrefab);

        // The three texts are children of HUDRoot, and HUD gets each one twice, as its transform
        // and as its GUIText; GameManager is handed the root itself.
        GameObject hudRoot = Obj("HUDRoot", null, 0, 0, 0);
        GUIText score = Obj("HUD_Score", hudRoot.transform, 0, 0, 0, typeof(GUIText)).GetComponent<GUIText>();
        GUIText highScore = Obj("HUD_HighScore", hudRoot.transform, 0, 0, 0, typeof(GUIText)).GetComponent<GUIText>();
        GUIText multiplier = Obj("HUD_Multiplier", hudRoot.transform, 0, 0, 0, typeof(GUIText)).GetComponent<GUIText>();
        hudRoot.AddComponent<HUD>().Set("_scoreContainer", score.transform).Set("_scoreContainerText", score)
            .Set("_highScoreContainer", highScore.transform).Set("_highScoreContainerText", highScore)
            .Set("_multiplierContainer", multiplier.transform).Set("_multiplierContainerText", multiplier);

        // Placed at x -100, outside the level's x range, with MenuCamera built at the same x.
        GameObject gameMenu = Obj("GameOverMenu", null, -100, 0, 0);
        Plane("Plane_GameOverRetry", gameMenu.transform, 0, 1, 2.4f, 0.6f);
        Plane("Plane_GameOverQuit", gameMenu.transform, 0, -1, 2.4f, 0.6f);
        Camera menuCamera = Cam("MenuCamera", null, new Vector3(-100, 0, -10), 5, 2);
        Camera menuScrollCamera = Cam("MenuScrollCamera", null, new Vector3(-100, -20, -10), 5, 3);
        gameMenu.AddComponent<GameOverMenu>().Set("_menuCamera", menuCamera).Set("_menuRoot", gameMenu);
        Obj("MenuManager", null, 0, 0, 0).AddComponent<MenuManager>().Set("Menu", gameMenu).Set("MainCamera", mainCamera)
            .Set("MenuCamera", menuCamera).Set("MenuScrollCamera", menuScrollCamera);
        // The menu and its two cameras are wired first and switched off last, so the components
        // hold references to objects that start inactive.
        gameMenu.SetActiveRecursively(false);
        menuCamera.gameObject.active = false;
        menuScrollCamera.gameObject.active = false;

        Obj("SoundManager", null, 0, 0, 0, typeof(AudioSource)).AddComponent<SoundManager>();
        Achievements();
        // Notifications sit at x 200, with their own camera at the same x, away from both the
        // level and the game over menu.
        Obj("NotificationManager", null, 200, 4, 0).AddComponent<NotificationManager>();
        Cam("NotificationCamera", null, new Vector3(200, 0, -10), 5, 4);

        // LevelParameters is added along with the object, so the GetComponent call below can hand
        // that same instance to GameManager.
        GameObject manager = Obj("GameManager", null, 0, 0, 0, typeof(LevelParameters));
        manager.AddComponent<GameManager>().Set("_gameBoundary", boundary.collider).Set("_pickupManager", pickups)
            .Set("HUDRoot", hudRoot).Set("NextLevelMenuPrefab", Scenes.NextLevelMenuPrefab)
            .Set("_levelParameters", manager.GetComponent<LevelParameters>()).Set("_playerSpawn", spawn);
        // Shared with the main menu: the on-screen log, its logger and the music.
        Scenes.Common();
    }

    /// <summary>
    /// The unlock names here match those in MainMenuScene's style items, such as "trail_yellow" and
    /// "level_city". Each icon is loaded from "achievements/" plus the name.
    /// </summary>
    private static void Achievements()
    {
        GameObject achievements = Obj("Achievements", null, 0, 0, 0);
        achievements.AddComponent<PointsAchievement>().Set("_items", new System.Collections.Generic.List<AchievementItem>
        {
            Achievement(300, "trail_yellow", "Yellow trail unlocked"),
            Achievement(1000, "trail_fire", "Fire trail unlocked")
        });
        achievements.AddComponent<AccumulatedPointsAchievement>().Set("_items", new System.Collections.Generic.List<AchievementItem>
        {
            Achievement(2000, "level_city", "City level unlocked"),
            Achievement(6000, "level_neon", "Neon level unlocked")
        });
        // Ten of an item, so the ninth is within the 0.9 reach of the close popup.
        achievements.AddComponent<AccumulatedItemAchievement>().Set("_items", new System.Collections.Generic.List<AchievementItem>
        {
            Achievement(10, "snake_city", "City snake unlocked", "throwingstar", "throwing stars"),
            Achievement(10, "snake_afro", "Afro snake unlocked", "tracksuit", "tracksuits"),
            Achievement(10, "snake_neon", "Neon snake unlocked", "vintagecamera", "vintage cameras"),
            Achievement(10, "trail_star", "Star trail unlocked", "traintracks", "train tracks")
        });
        achievements.AddComponent<NewHighScore>().Set("_achievementIcon", Tex("achievements/highscore"));
    }

    /// <summary>
    /// The name fills both _name and _achievementName. The property and item text are passed only
    /// for item achievements, and the pending description always starts empty.
    /// </summary>
    private static AchievementItem Achievement(int required, string name, string description, string property = "", string item = "")
    {
        return Data<AchievementItem>("_name", name, "_numberRequired", required, "_achievementName", name,
            "_achievementDescription", description, "_achievementIcon", Tex("achievements/" + name),
            "_propertyName", property, "_pendingAchievementDescription", "", "_pendingAchievementItemName", item);
    }
}
