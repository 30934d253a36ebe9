using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A button that runs onPress when clicked and passes its drags on to the screen behind it.
/// </summary>
public class UIButtonSimple : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public UnityEvent onPress = new UnityEvent();
    public UnityAction<PointerEventData> rootOnBeginDrag;
    public UnityAction<PointerEventData> rootOnEndDrag;

    public void OnPointerClick(PointerEventData eventData)
    {
        onPress.Invoke();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (rootOnBeginDrag != null)
        {
            rootOnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (rootOnEndDrag != null)
        {
            rootOnEndDrag(eventData);
        }
    }
}
