// The host: plays Unity's part for the game's scripts. It builds a scene as Unity's scene file would hold it,
// runs frames of a fixed step and reads a player's actions, one command a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Stand-in for a Camera: marks the objects that are the scene's cameras.</summary>
public class SceneCamera : MonoBehaviour { }

/// <summary>Stand-in for an EventTrigger's pointer down / up on a hold control (pedals, steering).</summary>
public class PressControl : MonoBehaviour
{
    /// <summary>
    /// Both events are created with the component, so Press and the down/up commands can add
    /// listeners and invoke them without a null check.
    /// </summary>
    public UnityEvent onDown = new UnityEvent();
    public UnityEvent onUp = new UnityEvent();
}

public static class Program
{
    /// <summary>
    /// The frame length is in seconds, and the wait command converts seconds to frames with it.
    /// </summary>
    public const float Step = 0.02f;

    public static int Main(string[] args)
    {
        // Invariant culture makes float parsing and the printed vectors and numbers use a dot on
        // any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string save = "save", assets = Path.Combine("src", "Assets"), scene = "MainMenuScene";
        // "--save" and "--assets" each take the next word. A lone "--" is ignored, and any other
        // word names the scene, with the last one winning.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save") save = args[++i];
            else if (args[i] == "--assets") assets = args[++i];
            else if (args[i] != "--") scene = args[i];
        }
        // These paths are set before any scene loads, so the scripts see them from their first
        // frame.
        Application.persistentDataPath = Path.GetFullPath(save);
        Application.dataPath = Path.GetFullPath(assets);
        Directory.CreateDirectory(Application.persistentDataPath);

        // The scene names map to builder methods, and LoadScene picks one by name.
        Engine.Scenes["MainMenuScene"] = MainMenuScene.Build;
        Engine.Scenes["RacingScene"] = RacingScene.Build;
        Engine.Scenes["TrackEditorScene"] = TrackEditorScene.Build;
        if (!Engine.Scenes.ContainsKey(scene))
        {
            Console.WriteLine("Unknown scene " + scene + ". Scenes: " + string.Join(", ", Engine.Scenes.Keys));
            return 1;
        }
        Engine.LoadScene(scene);
        // One frame runs before the first command is read.
        Engine.Frame(Step);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with "#" are skipped.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // A failing command prints the inner exception's message when there is one, as when an
            // invoked listener throws. Reading then goes on with the next line.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("Error: " + (e.InnerException ?? e).Message); }
        }
        return 0;
    }

    static void Run(string line)
    {
        // The line splits into the command word and the rest, and the rest splits into words. For
        // example, "slide Throttle 0.5 2" gives ["Throttle", "0.5", "2"], meaning the second
        // active Throttle slider.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "click":
                // An optional number picks the nth active match, as in "click Race 2".
                Button button = Find<Button>(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 1);
                // A disabled button is reported and not clicked. A missing one has already been
                // reported by Find.
                if (button != null && !button.interactable) Console.WriteLine(parts[0] + " is disabled.");
                else button?.onClick.Invoke();
                break;
            case "down":
            case "up":
                // The whole rest of the line is the control's name, and only the first match is
                // used.
                PressControl control = Find<PressControl>(rest, 1);
                (words[0] == "down" ? control?.onDown : control?.onUp)?.Invoke();
                break;
            case "slide":
                Slider slider = Find<Slider>(parts[0], parts.Length > 2 ? int.Parse(parts[2]) : 1);
                if (slider != null) slider.value = float.Parse(parts[1]);
                break;
            case "type":
                InputField field = Find<InputField>(parts[0], 1);
                // The text is everything after the name, spaces included. For example, "type Name
                // a b" gives "a b", and a name alone gives "".
                string text = rest.Length > parts[0].Length ? rest.Substring(parts[0].Length + 1) : "";
                // The text is set first and then onEndEdit fires with it, as when editing ends.
                if (field != null) { field.text = text; field.onEndEdit.Invoke(text); }
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(parts[0], 1);
                if (toggle != null) toggle.isOn = parts[1] == "on";
                break;
            case "key":
                // Key names are joined by "+", as in "W+LeftArrow", and each must parse as a
                // KeyCode.
                Input.Hold(rest.Split('+').Select(k => Enum.Parse<KeyCode>(k)));
                break;
            case "wait":
                // The loop runs one frame short because every command ends with a frame. "wait 1"
                // gives 50 frames of 0.02 s in all.
                int frames = (int)Math.Round(float.Parse(rest) / Step);
                for (int i = 1; i < frames; i++) Engine.Frame(Step);
                break;
            case "screen":
                Screen();
                break;
            default:
                Console.WriteLine("Unknown command " + words[0] + ". Commands: click, down, up, slide, type, toggle, key, wait, screen.");
                // An unknown command returns before the closing frame, so no time passes.
                return;
        }
        Engine.Frame(Step);
        // If the level clock still reads zero after the frame, one more frame runs.
        if (Time.timeSinceLevelLoad == 0) Engine.Frame(Step);
    }

    static T Find<T>(string name, int nth) where T : Component
    {
        // A match needs the given name, an active hierarchy and a component of type T, and
        // Behaviours must also be enabled. Skipping nth − 1 matches in Engine.Objects order gives
        // the nth match.
        T found = Engine.Objects.Where(go => go.name == name && go.activeInHierarchy)
            .Select(go => go.GetComponent<T>()).Where(c => c != null && (!(c is Behaviour b) || b.enabled))
            .Skip(nth - 1).FirstOrDefault();
        if (found == null) Console.WriteLine("No active " + typeof(T).Name + " called " + name + (nth > 1 ? " #" + nth : "") + ".");
        return found;
    }

    /// <summary>
    /// A channel from 0 to 1 is scaled to 0–255 and written as two upper-case hex digits, so 0.5
    /// gives 128, written "80".
    /// </summary>
    static string Hex(float channel) => Mathf.RoundToInt(channel * 255).ToString("X2");

    static void Screen()
    {
        Console.WriteLine("== " + Engine.SceneName);
        Console.WriteLine("quality " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
        var meshes = new List<(GameObject go, Mesh mesh)>();
        // The loop walks an array copy of the active objects.
        foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy).ToArray())
        {
            if (go.GetComponent<MeshFilter>()?.mesh is Mesh mesh && mesh.vertices.Length > 0) meshes.Add((go, mesh));
            if (go.GetComponent<SceneCamera>() is SceneCamera cam && cam.enabled) Console.WriteLine("camera " + go.name);
            if (go.GetComponent<Text>() is Text t && t.enabled) Console.WriteLine("text " + go.name + ": " + t.text.Replace("\n", " / "));
            // An image is listed only if it has a sprite or a tint other than white. A tinted
            // image prints as hex, so the menu's Grey shows as #808080.
            if (go.GetComponent<Image>() is Image i && i.enabled && (i.sprite != null || i.color != Color.white))
                Console.WriteLine("image " + go.name + ": " + (i.sprite != null ? i.sprite.name : "#" + Hex(i.color.r) + Hex(i.color.g) + Hex(i.color.b)));
            if (go.GetComponent<Button>() is Button b && b.enabled) Console.WriteLine("button " + go.name + (b.interactable ? "" : " disabled"));
            // Toggles, sliders and input fields are listed even when their component is disabled.
            if (go.GetComponent<Toggle>() is Toggle tg) Console.WriteLine("toggle " + go.name + ": " + (tg.isOn ? "on" : "off"));
            if (go.GetComponent<Slider>() is Slider s) Console.WriteLine("slider " + go.name + ": " + s.value.ToString("0.##"));
            if (go.GetComponent<InputField>() is InputField f) Console.WriteLine("input " + go.name + ": " + f.text);
            if (go.GetComponent<AudioSource>() is AudioSource a && a.isPlaying)
                Console.WriteLine("sound " + go.name + ": " + a.clip?.name + " volume " + a.volume.ToString("0.00"));
            if (go.CompareTag("Car"))
            {
                Console.WriteLine("car position " + go.transform.position + " speed " + (go.GetComponent<Rigidbody>()?.velocity.magnitude ?? 0).ToString("0.0")
                    + " texture " + go.GetComponent<Renderer>()?.material?.mainTexture?.name);
                Console.WriteLine("skybox " + RenderSettings.skybox?.name);
            }
        }
        if (meshes.Count > 0)
        {
            // The bounds combine each mesh's first vertex in world space with the corners of any
            // MeshCollider. Every mesh adds at least one point, so Aggregate never sees an empty
            // sequence.
            var points = meshes.SelectMany(m => new[] { m.go.transform.TransformPoint(m.mesh.vertices.First()) })
                .Concat(meshes.SelectMany(m => m.go.GetComponent<MeshCollider>() is MeshCollider mc ? new[] { mc.bounds.min, mc.bounds.max } : new Vector3[0]));
            Vector3 min = points.Aggregate(Vector3.Min), max = points.Aggregate(Vector3.Max);
            Console.WriteLine("meshes " + meshes.Count + " objects, " + meshes.Sum(m => m.mesh.vertices.Length) + " vertices, bounds " + min + " .. " + max);
        }
        Console.WriteLine("==");
    }
}
