// Helpers for the host's scene builders: objects, UI elements and their inspector wiring, blank art.
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// Parenting uses worldPositionStays false, so the child keeps its default local position and
    /// is not shifted to hold a world position. The active flag is set after parenting, so a panel
    /// can be built inactive with all its children and still be complete.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each UI helper below goes through this method. Every control therefore gets its own object,
    /// named so the host can look it up by name.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    public static Text Text(string name, Transform parent, string text = "")
    {
        // The text starts empty unless a caller passes one, and the caller sets the remaining Text
        // fields.
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, Sprite sprite = null)
    {
        // A null sprite is allowed, and the screen listing skips an image that has no sprite and a
        // white tint.
        Image i = Add<Image>(name, parent);
        i.sprite = sprite;
        return i;
    }

    /// <summary>A Button whose onClick calls target.method(args), as the inspector wires it.</summary>
    public static Button Button(string name, Transform parent, Object target, string method, params object[] args)
    {
        Button b = Add<Button>(name, parent);
        // The listener is registered as persistent, the way inspector wiring would be. With a null
        // target the button is left unwired, and TrackEntry builds its race button that way.
        if (target != null) b.onClick.AddPersistentListener(target, method, args);
        return b;
    }

    public static Slider Slider(string name, Transform parent, float min, float max, Object target = null, string method = null)
    {
        Slider s = Add<Slider>(name, parent);
        s.minValue = min;
        s.maxValue = max;
        // The onValueChanged listener is added only when a target is given. The slider's minimum
        // and maximum are set before it, whether or not a target is given.
        if (target != null) s.onValueChanged.AddPersistentListener(target, method);
        return s;
    }

    /// <summary>An InputField whose onEndEdit calls target.method(text).</summary>
    public static InputField Input(string name, Transform parent, Object target = null, string method = null)
    {
        InputField f = Add<InputField>(name, parent);
        // Without a target the field gets no onEndEdit listener.
        if (target != null) f.onEndEdit.AddPersistentListener(target, method);
        return f;
    }

    /// <summary>A hold control: pointer down calls target.down, pointer up calls target.up.</summary>
    public static PressControl Press(GameObject go, Object target, string down, string up)
    {
        // The component is added to the caller's existing object, so the hold control shares that
        // object with its Image. Pressing it is then addressed by the Image's name.
        PressControl p = go.AddComponent<PressControl>();
        p.onDown.AddPersistentListener(target, down);
        p.onUp.AddPersistentListener(target, up);
        return p;
    }

    /// <summary>
    /// Callers store the value Engine.MakeAsset returns, not the object they built.
    /// </summary>
    public static GameObject Prefab(GameObject go) => Engine.MakeAsset(go);

    /// <summary>
    /// These assets hold only a name, and that name is what the screen listing prints for sprites,
    /// clips, textures and skyboxes.
    /// </summary>
    public static Sprite Sprite(string name) => new Sprite { name = name };
    public static Material Material(string name) => new Material { name = name };
    public static Texture Texture(string name) => new Texture { name = name };
    public static AudioClip Clip(string name) => new AudioClip { name = name };
}
