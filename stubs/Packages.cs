// Stand-ins for the third-party packages the scripts call, written from their callers:
// hoMove and PathManager (a waypoint path package), MapCanvasController and MapMarker (a minimap
// package), CameraFilterPack_Color_RGB, CameraFilterPack_Colors_Adjust_ColorRGB and BleedBehavior
// (screen effect packages, which the scripts only switch on and off; nothing is drawn).
using UnityEngine;

/// <summary>A path: its children, in order, are the waypoints.</summary>
public class PathManager : MonoBehaviour
{
}

/// <summary>Moves its object along the waypoints of pathContainer at a speed, round and round.</summary>
public class hoMove : MonoBehaviour
{
    public PathManager pathContainer;
    public float speed = 5f;
    bool m_Moving;
    int m_Next;

    public void StartMove()
    {
        m_Moving = pathContainer && pathContainer.transform.childCount > 0;
        m_Next = 0;
    }

    public void Stop() => m_Moving = false;

    void Update()
    {
        if (!m_Moving || !pathContainer) return;
        Vector3 target = pathContainer.transform.GetChild(m_Next).position;
        Vector3 next = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (next != transform.position) transform.rotation = Quaternion.LookRotation(next - transform.position);
        transform.position = next;
        if (next == target) m_Next = (m_Next + 1) % pathContainer.transform.childCount;
    }
}

public class MapCanvasController : MonoBehaviour
{
    public static MapCanvasController Instance { get; private set; }
    public Transform playerTransform;

    void Awake() => Instance = this;
}

public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
    public Sprite markerSprite;
}

public class CameraFilterPack_Color_RGB : MonoBehaviour { }

public class CameraFilterPack_Colors_Adjust_ColorRGB : MonoBehaviour { }

public class BleedBehavior : MonoBehaviour { }
