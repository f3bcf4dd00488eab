// The host's building blocks for scenes and prefabs: plain objects, UI elements wired as the
// scene would wire them, and Fill, which gives a script's unset object fields plain children
// named after the field, as a scene's inspector would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>Calls back on pointer down and up, as an event trigger on a button or slider does.</summary>
public class PointerRelay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action<bool> press;
    public void OnPointerDown(PointerEventData eventData) => press(true);
    public void OnPointerUp(PointerEventData eventData) => press(false);
}

public static class Build
{
    /// <summary>
    /// Builds a bare object. A null or destroyed parent leaves it at the scene root. Otherwise it
    /// is parented with worldPositionStays false, so position is local to the parent. Deactivation
    /// comes last, after the object is placed.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, Vector3? position = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform, false);
        if (position.HasValue) go.transform.localPosition = position.Value;
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Chaining shorthand: returns the new component, so a helper can create an object and its
    /// component in one expression.
    /// </summary>
    public static T Add<T>(this GameObject go) where T : Component, new() => go.AddComponent<T>();

    /// <summary>
    /// Adding a RectTransform turns the object into a UI element with a size. Host.Pointer reads
    /// that size when it places pointer events.
    /// </summary>
    public static GameObject UI(string name, GameObject parent, bool active = true)
    {
        var go = Obj(name, parent, null, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        // The label starts with the given text; the default empty text keeps it out of
        // Host.Screen, which shows only non-empty texts.
        var label = UI(name, parent, active).Add<Text>();
        label.text = text;
        return label;
    }

    public static Image Img(string name, GameObject parent, bool active = true) => UI(name, parent, active).Add<Image>();

    /// <summary>
    /// The listener passes the button's own name, so one handler such as a page's OnBtnClick can
    /// tell buttons apart by name. With a null onClick the button gets no listener and must be
    /// driven another way, for example through OnPress.
    /// </summary>
    public static Button Btn(string name, GameObject parent, Action<string> onClick, bool active = true)
    {
        var go = UI(name, parent, active);
        go.Add<Image>();
        var button = go.Add<Button>();
        if (onClick != null) button.onClick.AddListener(() => onClick(name));
        return button;
    }

    /// <summary>
    /// Unlike the other UI helpers, a slider always starts active.
    /// </summary>
    public static Slider Sld(string name, GameObject parent, float min, float max)
    {
        var go = UI(name, parent);
        go.Add<Image>();
        var slider = go.Add<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        return slider;
    }

    /// <summary>
    /// Routes pointer down and up on the object to press as true and false; Host's down and up
    /// commands reach it as pointer handlers.
    /// </summary>
    public static void OnPress(GameObject go, Action<bool> press) => go.Add<PointerRelay>().press = press;

    /// <summary>
    /// Pages start inactive unless asked otherwise.
    /// </summary>
    public static GameObject Page(string name, GameObject parent, bool active = false)
    {
        var page = UI(name, parent, active);
        page.Add<PageAnimHandler>();
        return page;
    }

    /// <summary>
    /// Alpha 0 makes Host.Collect skip the group and everything under it until the alpha is raised.
    /// </summary>
    public static CanvasGroup Faded(string name, GameObject parent, bool active = true)
    {
        var group = UI(name, parent, active).Add<CanvasGroup>();
        group.alpha = 0;
        return group;
    }

    /// <summary>
    /// Names run from 1, not 0: Sprites("Scope", 5) gives Scope_1 through Scope_5.
    /// </summary>
    public static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite(name + "_" + (i + 1));
        return sprites;
    }

    /// <summary>Gives each unset object field of the script a plain child or asset named after the field.</summary>
    public static void Fill(Component script, GameObject parent, params string[] skip)
    {
        // DeclaredOnly leaves fields inherited from base classes untouched.
        foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            // && binds tighter than ||, so a field is skipped when it is private without
            // SerializeField, or when its name is in skip.
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || Array.IndexOf(skip, f.Name) >= 0) continue;
            // Unity's bool test is false for both null and destroyed objects, so either kind of
            // reference is replaced. A live reference, such as one wired by hand before Fill, is
            // kept.
            if (f.GetValue(script) is UnityEngine.Object o && o) continue;
            object value = Make(f.FieldType, f.Name, parent);
            // Make returns null for types it does not know, and the field then keeps its current
            // value.
            if (value != null) f.SetValue(script, value);
        }
    }

    static object Make(Type type, string name, GameObject parent)
    {
        // A GameObject field gets a UI child, not a plain one, so it can be laid out like the rest
        // of the canvas.
        if (type == typeof(GameObject)) return UI(name, parent);
        if (type == typeof(Transform)) return Obj(name, parent).transform;
        if (type == typeof(RectTransform)) return UI(name, parent).transform;
        if (type == typeof(Sprite)) return new Sprite(name);
        if (type == typeof(Material)) return new Material(name);
        if (type == typeof(Texture)) return new Texture(name);
        // The 0.5-second clip is for AudioClip fields only; an AudioSource below gets its own
        // 1-second clip on a child object.
        if (type == typeof(AudioClip)) return new AudioClip(name, 0.5f);
        if (type == typeof(AnimationClip)) return new AnimationClip(name, 0.3f);
        if (type == typeof(AudioSource))
        {
            var source = Obj(name, parent).Add<AudioSource>();
            source.clip = new AudioClip(name, 1f);
            return source;
        }
        // Any other component type from a UnityEngine namespace, UnityEngine.UI included, is added
        // to a new child. Graphics and selectables get a UI child; all other components get a
        // plain child. Types outside those namespaces, such as the game's own scripts, fall
        // through to null.
        if (typeof(Component).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
            return (typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type) ? UI(name, parent) : Obj(name, parent)).AddComponent(type);
        return null;
    }
}
