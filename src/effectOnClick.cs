/*
 * Logs the screen position of each pointer press on this UI object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class effectOnClick : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log(eventData.position);
    }
}
