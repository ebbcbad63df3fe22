// The host: it plays Unity's part and no more. It loads scene 0, then runs frames, reading input
// lines: click NAME, press X Y, move X Y, release, key NAME, wait SECONDS, show; # starts a comment.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Host
{
    public static void Start(string dataPath)
    {
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Scenes.Install();
        Engine.LoadScene(0);
    }

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save"));
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Runs one input line; each press, move, release, key and click takes frames.</summary>
    public static void Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        string[] words = line.Split(' ');
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "click":
                Click(rest);
                break;
            case "press":
                Mouse(Number(words[1]), Number(words[2]), true);
                break;
            case "move":
                Mouse(Number(words[1]), Number(words[2]), Input.GetMouseButton(0));
                break;
            case "release":
                Mouse(Input.mousePosition.x, Input.mousePosition.y, false);
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                Engine.Frame();
                break;
            case "wait":
                Wait(Number(rest));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown input: " + line);
                break;
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static void Mouse(float x, float y, bool held)
    {
        Engine.SetMouse(new Vector3(x, y, 0), held);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.FrameTime)
            Engine.Frame();
    }

    /// <summary>Press and release on the active object of that name, where a camera shows it.</summary>
    public static void Click(string name)
    {
        Vector3? point = ScreenPoint(name);
        if (point == null)
        {
            Console.WriteLine("nothing to click: " + name);
            return;
        }
        Mouse(point.Value.x, point.Value.y, true);
        Mouse(point.Value.x, point.Value.y, false);
    }

    /// <summary>The screen point of the object's collider, through the deepest camera that shows it.</summary>
    public static Vector3? ScreenPoint(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null || target.collider == null)
            return null;
        Vector3? best = null;
        float bestDepth = float.NegativeInfinity;
        foreach (Camera camera in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
        {
            if (!camera.enabled || camera.depth <= bestDepth)
                continue;
            Vector3 point = camera.WorldToScreenPoint(target.collider.bounds.center);
            if (point.z > 0 && camera.pixelRect.Contains(point))
            {
                best = point;
                bestDepth = camera.depth;
            }
        }
        return best;
    }

    /// <summary>Prints the loaded scene, then every active text and textured renderer.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevel + " " + Engine.Scenes[Application.loadedLevel]);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            GameObject go = t.gameObject;
            TextMesh mesh = go.GetComponent<TextMesh>();
            GUIText gui = go.GetComponent<GUIText>();
            string text = mesh != null ? mesh.text : gui != null ? gui.text : null;
            if (!string.IsNullOrEmpty(text))
                Console.WriteLine("  " + go.name + ": " + text.Replace("\n", " | "));
            Renderer renderer = go.renderer;
            if (renderer != null && renderer.enabled && renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture != null)
                Console.WriteLine("  " + go.name + " [" + renderer.sharedMaterial.mainTexture.name + "]");
        }
    }
}
