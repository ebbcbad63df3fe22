/*
 * Scripted tests drive the game through these helpers. Start resets the mouse, profile cache,
 * console capture and random seed, then boots the host in a fresh profile folder. StartLevel sets
 * level options on that profile and presses Play; the rest clear and place pickups, read private
 * members by reflection and feed swipes to the host. Every helper besides Start needs the host it
 * boots, and all share static state, hence tests run one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host as a new player would: a fresh profile folder, scene 0 loaded. Log lines are
/// kept in Output.
/// </summary>
public static class TestGame
{
    public static StringWriter Output;

    public static void Start()
    {
        // Releases the mouse at the origin and runs a frame before the host restarts.
        Engine.SetMouse(Vector3.zero, false);
        Engine.Frame();
        // Without this, ProfileManager's static cache would keep an earlier test's profile instead
        // of loading the new folder's.
        ForgetLoadedProfiles();
        Output = new StringWriter();
        Console.SetOut(Output);
        // A fixed seed makes random-driven play repeat from run to run.
        UnityEngine.Random.seed = 7;
        // A new GUID per run, e.g. snake-tests/<32 hex digits>, guarantees an empty profile
        // folder.
        Host.Start(Path.Combine(Path.GetTempPath(), "snake-tests", Guid.NewGuid().ToString("N")));
        // Errors logged while booting are dropped, so a test sees only its own.
        Engine.Errors.Clear();
    }

    public static void ForgetLoadedProfiles()
    {
        typeof(ProfileManager).GetField("_profiles", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Plays the level the profile names from the main menu, past the tutorial.</summary>
    public static Snake StartLevel(string level = "Grass", Difficulty difficulty = Difficulty.Medium, string control = "swipe",
        LevelSize size = LevelSize.Small)
    {
        Start();
        GameManager.SetLevelType(level);
        GameManager.SetLevelSize(size);
        GameManager.SetDifficulty(difficulty);
        ProfileManager.GetCurrentProfile().SetProfileProperty("control-type", control);
        return StartLevelFromMenu();
    }

    public static Snake StartLevelFromMenu()
    {
        // Marking the tutorial as seen at the current version sends Play to the level instead.
        ProfileManager.GetCurrentProfile().SetProfileProperty("tutorial-version", TutorialMenu.TutorialVersion);
        Host.Click("Button_Play");
        Host.Wait(0.1f);
        return Find<Snake>();
    }

    /// <summary>Takes the level's pickups and enemies away, so a test places its own.</summary>
    public static void ClearLevel()
    {
        Find<PickupManager>().enabled = false;
        Find<EnemySpawn>().enabled = false;
        foreach (APickup pickup in UnityEngine.Object.FindObjectsOfType(typeof(APickup)))
            UnityEngine.Object.Destroy(pickup.gameObject);
        Engine.Frame();
    }

    public static T Place<T>(Vector3 position) where T : APickup
    {
        // Takes the first prefab of type T or a subclass.
        APickup prefab = Array.Find(Scenes.PickupPrefabs, p => p is T);
        return (T)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
    }

    public static T Find<T>() where T : class
    {
        return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
    }

    public static T Field<T>(object target, string name)
    {
        // Walks up the base types, since GetField alone doesn't return a base class's private
        // fields.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null)
                return (T)field.GetValue(target);
        }
        throw new ArgumentException(name);
    }

    public static Color BodyColor(ASnake snake)
    {
        PropertyInfo body = typeof(ASnake).GetProperty("BodyRenderer", BindingFlags.Instance | BindingFlags.NonPublic);
        return ((Renderer)body.GetValue(snake, null)).sharedMaterial.color;
    }

    public static void Swipe(float dx, float dy)
    {
        // Presses at the 320x480 screen's centre, moves by dx, dy while held, then releases.
        Host.Execute("press 160 240");
        Host.Mouse(160 + dx, 240 + dy, true);
        Host.Execute("release");
    }

    /// <summary>Steers the snake round a square, clear of the bounds and obstacles.</summary>
    public static void Circle(float seconds)
    {
        string[] swipes = { "100 0", "0 -100", "-100 0", "0 100" };
        // One swipe per 1.2 s: seconds = 3 runs at 3, 1.8 and 0.6, so three swipes.
        for (int i = 0; seconds > 0; i++, seconds -= 1.2f)
        {
            Host.Wait(1.2f);
            string[] d = swipes[i % 4].Split(' ');
            Swipe(float.Parse(d[0]), float.Parse(d[1]));
        }
    }

    /// <summary>Turns the snake left into the bounds and waits for the next-level menu.</summary>
    public static void DieAndWaitForMenu()
    {
        Swipe(-100, 0);
        Host.Wait(2.5f + 3.2f);
    }

    public static string Scene
    {
        get { return Engine.Scenes[Application.loadedLevel]; }
    }
}
