/*
 * Moves the player by how far the finger moved in world space, not to the finger itself, so the
 * ship keeps its offset from the touch.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class TouchPad : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IDropHandler
{
    Vector3 lastPos;
    Vector3 distance;
    public Transform Player;
    public Camera TouchCamera;
    /// <summary>
    /// Adds the world-space movement since the last event, then stores the new point. OnPointerDown
    /// must set lastPos before the first drag.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        Player.position += TouchCamera.ScreenToWorldPoint(eventData.position) - lastPos;
        lastPos = TouchCamera.ScreenToWorldPoint(eventData.position);
    }
    public void OnDrop(PointerEventData eventData)
    {
    }
    public void OnPointerDown(PointerEventData eventData)
    {

        lastPos = TouchCamera.ScreenToWorldPoint(eventData.position);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {

    }
    public void OnPointerExit(PointerEventData eventData)
    {

    }
    public void OnPointerUp(PointerEventData eventData)
    {

    }
}
