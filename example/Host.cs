// The host: does Unity's part and no more. It registers the scenes and prefabs, turns typed
// commands into input, runs frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Printed whenever a command is unknown or has missing or unreadable words.
    /// </summary>
    public const string Commands = "click NAME | down NAME | up NAME | drag NAME X Y | slide NAME VALUE | key KEY | mouse X1 Y1 X2 Y2 | touch X1 Y1 X2 Y2 | wait SECONDS | screen | quit";

    /// <summary>
    /// Set once, so a second Setup call registers nothing twice.
    /// </summary>
    static bool s_Registered;

    /// <summary>Registers every scene under the names the scripts load, and the prefabs.</summary>
    public static void Setup()
    {
        if (s_Registered) return;
        s_Registered = true;
        // 0_Menu and Menu map to the same builder, so loading either name gives the same scene.
        Engine.RegisterScene("0_Menu", MenuScenes.Menu);
        Engine.RegisterScene("Menu", MenuScenes.Menu);
        Engine.RegisterScene("LoadingScene", MenuScenes.Loading);
        Engine.RegisterScene("Upgrade", MenuScenes.Upgrade);
        // The four level scenes share one builder. LevelScene.Build only asks the scene name
        // whether to show snow.
        foreach (var name in new[] { "Forest_19", "Snow_19", "Sniper_Forest", "Assault_Forest" })
            Engine.RegisterScene(name, LevelScene.Build);
        Prefabs.Register();
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// x and y are in half-extents of the object's sizeDelta, measured from its centre. For the
    /// 240-wide joystick, x = 1 gives a local offset of 120, its right edge. Objects without a
    /// RectTransform use size zero, so every point lands on their pivot.
    /// </summary>
    static PointerEventData Pointer(GameObject go, float x = 0, float y = 0)
    {
        Vector2 size = go.transform is RectTransform rt ? rt.sizeDelta : default;
        return new PointerEventData(null) { position = go.transform.TransformPoint(new Vector2(x * size.x / 2, y * size.y / 2)) };
    }

    /// <summary>Runs one command; false once the player quits. What goes wrong is said, and the game goes on.</summary>
    public static bool Execute(string line)
    {
        // Empty entries are dropped, so extra spaces between words are harmless.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            switch (w[0])
            {
                case "quit": return false;
                case "screen": return true;
                // wait runs for exactly the given seconds and returns before the extra second that
                // acting commands get.
                case "wait": Engine.Run(F(w[1])); return true;
                case "key":
                    // Key names are matched case-insensitively, so "space" and "Space" both work.
                    if (!Enum.TryParse(w[1], true, out KeyCode key)) { Console.WriteLine($"no key {w[1]}"); return true; }
                    Input.PressKey(key);
                    break;
                case "mouse": Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), false); break;
                case "touch": Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), true); break;
                case "click": case "down": case "up": case "drag": case "slide":
                    // GameObject.Find sees only active objects. Where several active objects share
                    // a name, such as Btn_Menu, the one it returns is the one acted on.
                    var go = GameObject.Find(w[1]);
                    if (!go) { Console.WriteLine($"nothing named {w[1]} on the screen"); return true; }
                    if (!Act(w[0], go, w)) { Console.WriteLine($"{w[1]} does not take '{w[0]}'"); return true; }
                    break;
                default: Console.WriteLine($"unknown command '{w[0]}'; commands: {Commands}"); return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine($"'{line}' needs other words; commands: {Commands}");
            return true;
        }
        // Every acting command is followed by one second of game time, so its effects show in the
        // next screen.
        Engine.Run(1f);
        return true;
    }

    /// <summary>
    /// Returns false only when the object has no component for the verb. A verb that reaches the
    /// object but is refused still counts as taken.
    /// </summary>
    static bool Act(string verb, GameObject go, string[] w)
    {
        switch (verb)
        {
            case "click":
                var button = go.GetComponent<Button>();
                if (button == null) return false;
                // A disabled button counts as taken: the message is printed, true is returned, and
                // no onClick listener runs.
                if (button.interactable) button.onClick.Invoke(); else Console.WriteLine($"{go.name} is not interactable");
                return true;
            case "slide":
                var slider = go.GetComponent<Slider>();
                if (slider == null) return false;
                // Setting value goes through Slider, which clamps it to the slider's range and
                // raises onValueChanged, so listeners such as the sensitivity check run.
                slider.value = F(w[2]);
                return true;
            // up sends only the release, at the object's centre; it pairs with an earlier down or
            // drag.
            case "up":
                var ups = go.GetComponents<IPointerUpHandler>();
                foreach (var h in ups) h.OnPointerUp(Pointer(go));
                return ups.Length > 0;
            // down and drag share this branch. drag sends the press at the centre, then one drag
            // event at the X, Y offset, and no release. The result counts only pointer-down
            // handlers.
            default:
                var downs = go.GetComponents<IPointerDownHandler>();
                foreach (var h in downs) h.OnPointerDown(Pointer(go));
                if (verb == "drag")
                    foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(Pointer(go, F(w[2]), F(w[3])));
                return downs.Length > 0;
        }
    }

    /// <summary>A drag from one screen point to another over a few frames, with the mouse or one finger.</summary>
    static void Drag(Vector2 from, Vector2 to, bool touch)
    {
        // With ten steps the loop runs twelve frames. Frame 0 is at from, frame 10 reaches to, and
        // frame 11 repeats to for the release.
        const int steps = 10;
        Vector2 last = from;
        for (int i = 0; i <= steps + 1; i++)
        {
            // Math.Min holds the last frame at to. For a drag from (0,0) to (100,0), frame 3 is at
            // (30,0) and frames 10 and 11 are both at (100,0).
            Vector2 p = from + (to - from) * (Math.Min(i, steps) / (float)steps);
            if (touch)
            {
                // Began on the first frame, Ended on the extra frame, Moved between. Since last
                // starts at from, the first delta is zero.
                var phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
                Input.SetTouches(new Touch { fingerId = 0, position = p, deltaPosition = p - last, phase = phase });
            }
            else Input.SetMouse(p, i <= steps);
            last = p;
            Engine.Frame();
        }
        // Called with no touch after the loop, so the Ended touch is not reported again in later
        // frames.
        if (touch) Input.SetTouches();
    }

    /// <summary>The active scene and its active UI: buttons, texts, sliders and fills, by panel.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine($"== {SceneManager.GetActiveScene().name} ==");
        // Each active root may give a line of its own tokens. Each direct child of a root then
        // gives one line for its whole visible subtree.
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (!root.activeInHierarchy) continue;
            var own = new List<string>();
            Token(root, own);
            if (own.Count > 0) sb.AppendLine($"{root.name}: {Compact(own)}");
            foreach (Transform panel in root.transform)
            {
                var tokens = new List<string>();
                Collect(panel.gameObject, tokens);
                if (tokens.Count > 0) sb.AppendLine($"{panel.name}: {Compact(tokens)}");
            }
        }
        return sb.ToString();
    }

    /// <summary>Numbered buttons in a row are shown as one: [Level_3..20 locked].</summary>
    static string Compact(List<string> tokens)
    {
        var items = new List<object>();
        var runs = new Dictionary<string, int[]>();
        foreach (var token in tokens)
        {
            // Matches tokens like "[Level_3 locked]": group 1 is the name before the underscore,
            // group 2 the number, group 3 any state after it.
            var m = System.Text.RegularExpressions.Regex.Match(token, @"^\[(\w+?)_(\d+)(.*)\]$");
            if (!m.Success) { items.Add(token); continue; }
            // The key joins the prefix and the state, so buttons with different states form
            // separate runs. Level_1..2 and Level_3..20 locked stay apart.
            string key = m.Groups[1].Value + "_|" + m.Groups[3].Value;
            int n = int.Parse(m.Groups[2].Value);
            // A run grows only when the number is exactly one more than its end. [Level_1] then
            // [Level_2] becomes 1..2, but [Level_1] then [Level_3] starts a new run.
            if (runs.TryGetValue(key, out var run) && run[1] == n - 1) { run[1] = n; continue; }
            // A new array is stored under the key, while earlier items keep their own arrays, so a
            // broken run still prints as it stood.
            runs[key] = run = new[] { n, n };
            items.Add((key, run));
        }
        var result = new List<string>();
        foreach (var item in items)
        {
            if (item is string text) { result.Add(text); continue; }
            var (key, run) = ((string, int[]))item;
            var parts = key.Split('|');
            // A run of one prints without a range: a lone [Level_5] stays [Level_5].
            result.Add($"[{parts[0]}{run[0]}{(run[1] > run[0] ? ".." + run[1] : "")}{parts[1]}]");
        }
        return string.Join("  ", result);
    }

    static void Collect(GameObject go, List<string> tokens)
    {
        // Inactive objects and objects flattened to zero x scale are hidden along with all their
        // children.
        if (!go.activeInHierarchy || go.transform.lossyScale.x == 0) return;
        // A CanvasGroup at alpha 0 hides the whole subtree, as with the store panels and the
        // mission panel built at alpha 0.
        if (go.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha <= 0) return;
        Token(go, tokens);
        foreach (Transform child in go.transform) Collect(child.gameObject, tokens);
    }

    static void Token(GameObject go, List<string> tokens)
    {
        if (go.GetComponent<Button>() is Button b)
        {
            // The third child is checked because level buttons are built with Image, Text, Lock,
            // Details in that order.
            var lockImage = go.transform.childCount > 2 ? go.transform.GetChild(2).GetComponent<Image>() : null;
            // A disabled button shows as (off) before any lock check; an interactable one shows
            // locked only while its Lock image is enabled.
            string state = !b.interactable ? " (off)" : lockImage != null && lockImage.name == "Lock" && lockImage.enabled ? " locked" : "";
            tokens.Add($"[{go.name}{state}]");
        }
        else if (go.GetComponent<Slider>() is Slider s) tokens.Add($"{go.name}={s.value:0.##}");
        else if (go.GetComponent<Text>() is Text t && t.enabled && t.text != "" && !(go.name == "Text" && go.transform.parent is Transform p && p.GetComponent<Button>())) tokens.Add($"{go.name} \"{t.text}\"");
        else if (go.GetComponent<Image>() is Image i && i.enabled && i.fillAmount > 0 && i.fillAmount < 1) tokens.Add($"{go.name} {i.fillAmount:P0}");
    }
}
