// The host's scene list and the prefabs its scenes use: what Unity's project files would hold.
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Holds shared scene data: the scene list, the builder Engine calls for a scene name, and the
/// prefabs that both scene builders read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each level is combined with each size to form a scene name.
    /// </summary>
    public static readonly string[] Levels = { "Grass", "City", "Neon" };
    public static readonly string[] Skins = { "garden", "city", "neon", "afro" };
    /// <summary>
    /// Each trail names a prefab resource that CreatePrefabs registers.
    /// </summary>
    public static readonly string[] Trails = { "green", "yellow", "fire", "star" };

    /// <summary>
    /// Set by CreatePrefabs and read by the scene builders; these stay null until it runs.
    /// </summary>
    public static StyleItemContainer ContainerPrefab { get; private set; }
    public static GameObject PlayerPrefab { get; private set; }
    public static GameObject EnemyPrefab { get; private set; }
    public static APickup[] PickupPrefabs { get; private set; }
    public static GameObject NextLevelMenuPrefab { get; private set; }

    /// <summary>Registers the scenes and builds the prefabs, once.</summary>
    public static void Install()
    {
        // MainMenu comes first, then each level with Small, Medium and Large: "GrassSmall",
        // "GrassMedium", and so on up to "NeonLarge", ten names in all.
        List<string> names = new List<string> { "MainMenu" };
        foreach (string level in Levels)
            foreach (LevelSize size in new[] { LevelSize.Small, LevelSize.Medium, LevelSize.Large })
                names.Add(level + size);
        Engine.Scenes = names.ToArray();
        // Any name other than "MainMenu" goes to LevelScene, which reads the size from the end of
        // the name.
        Engine.BuildScene = name =>
        {
            if (name == "MainMenu")
                MainMenuScene.Create();
            else
                LevelScene.Create(name);
        };
        Engine.DefineLayer(8, "Ninja");
        // ContainerPrefab is the first prefab CreatePrefabs assigns, so once that has run, a later
        // Install does not hand it to Engine.Setup again.
        if (ContainerPrefab == null)
            Engine.Setup(CreatePrefabs);
    }

    /// <summary>What every scene holds: the on-screen log, its logger and the music.</summary>
    public static void Common()
    {
        // ExceptionLogger shares the object with the GUIText that InfoRenderer is given.
        GameObject info = Obj("InfoRenderer", null, 0, 0, 0, typeof(GUIText), typeof(ExceptionLogger));
        info.AddComponent<InfoRenderer>().Set("_text", info.GetComponent<GUIText>());
        GameObject music = Obj("Music", null, 0, 0, 0, typeof(AudioSource));
        music.GetComponent<AudioSource>().clip = Clip("music");
        music.AddComponent<MusicManager>();
    }

    /// <summary>
    /// Each prefab is wired while it is built and then passed to Engine.Prefab; those loaded by
    /// path are also registered under that path.
    /// </summary>
    private static void CreatePrefabs()
    {
        // A 4 by 1 plane textured "item_inactive", holding an icon at the left, 0.1 toward
        // negative z, and two text lines at y 0.2 and -0.2.
        GameObject container = Plane("StyleItemContainer", null, 0, 0, 4, 1, "item_inactive");
        ContainerPrefab = container.AddComponent<StyleItemContainer>().Set("_background", container.renderer)
            .Set("_icon", Obj("Icon", container.transform, -0.4f, 0, -0.1f, typeof(MeshRenderer)).renderer)
            .Set("_title", Text("Title", container.transform, 0, 0.2f, ""))
            .Set("_description", Text("Description", container.transform, 0, -0.2f, ""));
        Engine.Prefab(container);

        // The player is white and the enemy is tinted red (1, 0.3, 0.3); both share the layout
        // built in SnakePrefab.
        PlayerPrefab = SnakePrefab("Player", typeof(Snake), Color.white);
        // The afro addon's target is a child of the player root, so it belongs to the prefab's own
        // hierarchy.
        PlayerPrefab.GetComponent<Snake>().Set("_biteSound", Clip("bite")).Set("_snakeDieSound", Clip("die"))
            .Set("_pickupIceBlockSound", Clip("ice")).Set("_pickupTrackSuitSound", Clip("tracksuit"))
            .Set("_addons", new[] { Data<SnakeSkinAddon>("_name", "afro",
                "_target", Obj("Addon_Afro", PlayerPrefab.transform, 0, 0.2f, 0, typeof(MeshRenderer))) });
        Engine.Prefab(PlayerPrefab);
        EnemyPrefab = Engine.Prefab(SnakePrefab("Enemy", typeof(EnemySnake), new Color(1, 0.3f, 0.3f)));

        PickupPrefabs = new APickup[]
        {
            PickupPrefab<ThrowingStar>("ThrowingStar"), PickupPrefab<Tracksuit>("Tracksuit"),
            PickupPrefab<TrainTracks>("TrainTracks"), PickupPrefab<VintageCamera>("VintageCamera")
        };

        // Each is registered under a path such as "prefabs/trails/Trail_fire" and has a child
        // Particles object carrying the emitter.
        foreach (string trail in Trails)
        {
            GameObject prefab = Obj("Trail_" + trail, null, 0, 0, 0);
            Obj("Particles", prefab.transform, 0, 0, 0, typeof(ParticleEmitter));
            Engine.RegisterResource("prefabs/trails/Trail_" + trail, Engine.Prefab(prefab));
        }
        Engine.RegisterResource("Prefabs/ExplosiveRetro", Engine.Prefab(Obj("ExplosiveRetro", null, 0, 0, 0, typeof(ParticleEmitter))));

        // The background is stretched to 4 units wide and sits 0.1 behind the title and text on z.
        GameObject notification = Obj("Notification", null, 0, 0, 0);
        GameObject background = Obj("Background", notification.transform, 0, 0, 0.1f, typeof(MeshRenderer));
        background.transform.localScale = new Vector3(4, 1, 1);
        notification.AddComponent<Notification>()
            .Set("_title", Text("Title", notification.transform, 0, 0.2f, ""))
            .Set("_text", Text("Text", notification.transform, 0, -0.2f, ""))
            .Set("_icon", Obj("Icon", notification.transform, -1.6f, 0, -0.1f, typeof(MeshRenderer)).renderer)
            .Set("_background", background.renderer);
        Engine.RegisterResource("Notifications/Notification", Engine.Prefab(notification));

        // Built last; GameManager in every level scene receives it.
        NextLevelMenuPrefab = Engine.Prefab(NextLevelMenu());
    }

    /// <summary>A snake: head renderer and collider on the root, a tail, and its body material.</summary>
    private static GameObject SnakePrefab(string name, System.Type type, Color color)
    {
        // The box measures 0.3 by 0.3 on x and z, the plane the level lies on.
        GameObject snake = Obj(name, null, 0, 0, 0, typeof(MeshRenderer), typeof(BoxCollider));
        snake.GetComponent<BoxCollider>().size = new Vector3(0.3f, 1, 0.3f);
        // Materials are named from the prefab name, such as "Player-head", "Player-tail" and
        // "Player-body".
        snake.renderer.sharedMaterial = Mat(name + "-head", color);
        GameObject tail = Obj("Tail", snake.transform, 0, 0, 0, typeof(MeshRenderer));
        tail.renderer.sharedMaterial = Mat(name + "-tail", color);
        // The tail texture is scaled by 0.5 along its second axis.
        tail.renderer.sharedMaterial.mainTextureScale = new Vector2(1, 0.5f);
        // Snake and EnemySnake receive the same fields, set by name.
        snake.AddComponent(type).Set("_headRenderer", snake.renderer).Set("_tailRenderer", tail.renderer)
            .Set("tail", tail.transform).Set("_bodyMaterial", Mat(name + "-body", color));
        return snake;
    }

    private static APickup PickupPrefab<T>(string name) where T : APickup
    {
        // Pickups get a 0.6 by 0.6 box on x and z and a material from "pickups/" plus the name.
        // The behaviour of type T is added to the registered prefab and returned.
        GameObject pickup = Obj(name, null, 0, 0, 0, typeof(MeshRenderer), typeof(BoxCollider));
        pickup.GetComponent<BoxCollider>().size = new Vector3(0.6f, 1, 0.6f);
        pickup.renderer.sharedMaterial = Mat("pickups/" + name);
        return Engine.Prefab(pickup).AddComponent<T>();
    }

    /// <summary>
    /// Laid out facing its own camera along z; GameManager rotates it to face down on the level.
    /// </summary>
    private static GameObject NextLevelMenu()
    {
        GameObject menu = Obj("NextLevelMenu", null, 0, 0, 0);
        Camera camera = Cam("NextLevelCamera", menu.transform, new Vector3(0, 0, -10), 5, 5);
        GameObject root = Obj("NextLevelRoot", menu.transform, 0, 0, -5);
        Text("Label_Score", root.transform, -1, 2, "Score");
        Text("Label_Multiplier", root.transform, -1, 1, "Multiplier");
        Text("Label_HighScore", root.transform, -1, 0, "High Score");
        Text("Label_EnemiesBeaten", root.transform, -1, -1, "Enemies Beaten");
        // LoadingMenu is not a child of the menu; it becomes a prefab of its own, which
        // NextLevelMenu receives.
        GameObject loading = Obj("LoadingMenu", null, 0, 0, 0);
        Text("LoadingText", loading.transform, 0, 0, "Loading...");
        // The value texts sit at x 1.5, on the same rows (y 2, 1, 0 and -1) as their labels at x
        // -1.
        menu.AddComponent<NextLevelMenu>().Set("_nextLevelMenuCamera", camera).Set("_nextLevelMenuRoot", root)
            .Set("_loadingMenuPrefab", Engine.Prefab(loading))
            .Set("_scoreContainer", Text("Score", root.transform, 1.5f, 2, "").gameObject)
            .Set("_multiplierContainer", Text("Multiplier", root.transform, 1.5f, 1, "").gameObject)
            .Set("_highScoreContainer", Text("HighScore", root.transform, 1.5f, 0, "").gameObject)
            .Set("_enemiesBeatenContainer", Text("EnemiesBeaten", root.transform, 1.5f, -1, "").gameObject);
        Plane("Plane_NextLevel_Retry", root.transform, -1.2f, -3, 1.8f, 0.6f);
        Plane("Plane_NextLevel_Home", root.transform, 1.2f, -3, 1.8f, 0.6f);
        return menu;
    }
}
