// Stand-in for the iTween tweening package, written from the game's calls: each tween is an
// iTween component on the tweened object, driven by its Update in scaled time and removed when it
// ends or by iTween.Stop. Keys of Hash are read without regard to case.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Real iTween's EaseType has many more values and the Hash keys may name any of them; this stub
/// knows only these three.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring, easeInOutElastic }
    public enum LoopType { none, loop, pingPong }

    string m_Kind;
    Hashtable m_Args;
    float m_Elapsed, m_Time, m_Delay;
    bool m_Begun, m_Stopped, m_Local;
    EaseType m_Ease;
    LoopType m_Loop;
    Vector3 m_From, m_To;
    Quaternion m_FromRotation, m_ToRotation;
    float m_FromValue, m_ToValue;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "value");
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move");
    public static void MoveAdd(GameObject target, Hashtable args) => Launch(target, args, "moveadd");
    public static void MoveFrom(GameObject target, Hashtable args) => Launch(target, args, "movefrom");
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale");
    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, args, "punchscale");
    public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, args, "shake");
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotate");

    /// <summary>Ends every tween on the object at once.</summary>
    public static void Stop(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>()) tween.End();
    }

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        // A new tween of the same kind takes over from the one already running on the object.
        foreach (var other in target.GetComponents<iTween>()) if (other.m_Kind == kind) other.End();
        var tween = target.AddComponent<iTween>();
        tween.m_Kind = kind;
        tween.m_Args = args;
        tween.m_Time = Number(args, "time", 1f);
        tween.m_Delay = Number(args, "delay", 0f);
        // A tween with no easetype runs linear here, while real iTween defaults to easeOutExpo, so
        // curves in tests can differ from the game on a device.
        tween.m_Ease = args["easetype"] is EaseType e ? e : EaseType.linear;
        tween.m_Loop = args["looptype"] is LoopType l ? l : LoopType.none;
        tween.m_Local = args["islocal"] is bool b && b;
    }

    static float Number(Hashtable args, string key, float fallback) => args[key] == null ? fallback : Convert.ToSingle(args[key]);

    void End()
    {
        m_Stopped = true;
        Destroy(this);
    }

    Vector3 Position { get => m_Local ? transform.localPosition : transform.position; set { if (m_Local) transform.localPosition = value; else transform.position = value; } }

    /// <summary>The given x, y and z, or the position, over the current values.</summary>
    Vector3 Axes(Vector3 current, string whole)
    {
        if (m_Args[whole] is Vector3 v) return v;
        return new Vector3(Number(m_Args, "x", current.x), Number(m_Args, "y", current.y), Number(m_Args, "z", current.z));
    }

    void Begin()
    {
        switch (m_Kind)
        {
            case "value": m_FromValue = Number(m_Args, "from", 0); m_ToValue = Number(m_Args, "to", 0); break;
            case "move": m_From = Position; m_To = Axes(m_From, "position"); break;
            case "movefrom": m_To = Position; m_From = Axes(m_To, "position"); Position = m_From; break;
            case "moveadd":
                m_Local = false; m_From = transform.position;
                m_To = m_From + transform.rotation * new Vector3(Number(m_Args, "x", 0), Number(m_Args, "y", 0), Number(m_Args, "z", 0));
                break;
            case "scale": m_From = transform.localScale; m_To = Axes(m_From, "scale"); break;
            case "punchscale": m_From = transform.localScale; m_To = new Vector3(Number(m_Args, "x", 0), Number(m_Args, "y", 0), Number(m_Args, "z", 0)); break;
            case "shake": m_From = Position; m_To = new Vector3(Number(m_Args, "x", 0), Number(m_Args, "y", 0), Number(m_Args, "z", 0)); break;
            case "rotate":
                m_FromRotation = transform.rotation;
                m_ToRotation = Quaternion.Euler(m_Args["rotation"] is Vector3 r ? r : transform.eulerAngles);
                break;
        }
    }

    void Update()
    {
        if (m_Stopped) return;
        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < m_Delay) return;
        if (!m_Begun) { m_Begun = true; Begin(); }
        float t = m_Time > 0 ? Mathf.Clamp01((m_Elapsed - m_Delay) / m_Time) : 1f;
        Apply(t);
        if (t < 1f) return;
        if (m_Loop == LoopType.none)
        {
            End();
            Notify("oncomplete", "oncompletetarget", null);
            return;
        }
        m_Elapsed = m_Delay;
        if (m_Loop == LoopType.loop) Apply(0f);
        else { (m_From, m_To) = (m_To, m_From); (m_FromValue, m_ToValue) = (m_ToValue, m_FromValue); (m_FromRotation, m_ToRotation) = (m_ToRotation, m_FromRotation); }
    }

    void Apply(float t)
    {
        float e = Ease(m_Ease, t);
        switch (m_Kind)
        {
            case "value": Notify("onupdate", "onupdatetarget", m_FromValue + (m_ToValue - m_FromValue) * e); break;
            case "move": case "movefrom": Position = m_From + (m_To - m_From) * e; break;
            case "moveadd": transform.position = m_From + (m_To - m_From) * e; break;
            case "scale": transform.localScale = m_From + (m_To - m_From) * e; break;
            // A punch swells by the amount and settles back to where it began.
            case "punchscale": transform.localScale = m_From + m_To * (Mathf.Sin(t * (float)Math.PI * 3f) * (1f - t)); break;
            // A shake jumps within the amount, less as it ends, and comes back to where it began.
            case "shake":
                Vector3 r = UnityEngine.Random.insideUnitSphere;
                Position = t < 1f ? m_From + Vector3.Scale(m_To, r) * (1f - t) : m_From;
                break;
            case "rotate": transform.rotation = Quaternion.Lerp(m_FromRotation, m_ToRotation, e); break;
        }
    }

    void Notify(string method, string target, object value)
    {
        // Only oncomplete and onupdate are ever called here; real iTween also sends onstart and
        // passes oncompleteparams, and this stub reads neither.
        if (!(m_Args[method] is string name)) return;
        GameObject receiver = m_Args[target] as GameObject ?? gameObject;
        if (!receiver) return;
        if (value == null) receiver.SendMessage(name, SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.spring:
                // Overshoots and settles on the end value.
                return 1f - Mathf.Cos(t * (float)Math.PI * 2.5f) * (1f - t) * (1f - t);
            case EaseType.easeInOutElastic:
                if (t <= 0f || t >= 1f) return t;
                float c = 2f * (float)Math.PI / 4.5f;
                return t < 0.5f
                    ? -0.5f * (float)Math.Pow(2, 20 * t - 10) * Mathf.Sin((20 * t - 11.125f) * c)
                    : 0.5f * (float)Math.Pow(2, -20 * t + 10) * Mathf.Sin((20 * t - 11.125f) * c) + 1f;
            default:
                return t;
        }
    }
}
