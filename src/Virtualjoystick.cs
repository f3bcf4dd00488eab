using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen joystick: a pointer pressed and dragged on its RectTransform gives Horizontal() and
/// Vertical() in -1..1, from the rectangle's centre to its edge; released, both are 0.
/// </summary>
public class Virtualjoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	Vector2 m_Input;

	public void OnPointerDown(PointerEventData _eventData)
	{
		OnDrag(_eventData);
	}

	public void OnDrag(PointerEventData _eventData)
	{
		RectTransform _rectTransform = (RectTransform)transform;
		Vector2 _local;
		if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, _eventData.position, null, out _local))
		{
			return;
		}
		Rect _rect = _rectTransform.rect;
		Vector2 _offset = _local - _rect.center;
		m_Input = new Vector2(_offset.x / (_rect.width / 2), _offset.y / (_rect.height / 2));
		if (m_Input.magnitude > 1)
		{
			m_Input = m_Input / m_Input.magnitude;
		}
	}

	public void OnPointerUp(PointerEventData _eventData)
	{
		m_Input = Vector2.zero;
	}

	public float Horizontal()
	{
		return m_Input.x;
	}

	public float Vertical()
	{
		return m_Input.y;
	}
}
