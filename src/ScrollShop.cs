/*
 * Lets the pointer drag the UI skins strip sideways. Each frame, whenever the strip sits outside
 * local x 0 to -1450, it eases back toward that range at 100 units per second. The cursor is
 * hidden from pointer down to pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollShop : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public GameObject skins;

    private Vector3 screenPoint;
    private Vector3 offset;
    private float _lockedYPos;

    private void Update()
    {
        // This also runs during drags, so an overscrolled strip is pulled back. Example: at x 120
        // and 60 frames a second, it moves about 1.7 units per frame toward 0.
        if (skins.transform.localPosition.x > 0)
        {
            skins.transform.localPosition = Vector3.MoveTowards(skins.transform.localPosition, new Vector3(0, skins.transform.localPosition.y, skins.transform.localPosition.z), Time.deltaTime * 100);
        }

        if (skins.transform.localPosition.x < -1450)
        {
            skins.transform.localPosition = Vector3.MoveTowards(skins.transform.localPosition, new Vector3(-1450, skins.transform.localPosition.y, skins.transform.localPosition.z), Time.deltaTime * 100);
        }
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("Drag started");
        _lockedYPos = 0;
        // offset is the gap between the strip and the pointer in world space, so dragging keeps
        // the grabbed point under the pointer instead of jumping.
        offset = skins.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        Cursor.visible = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 position = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        position.y = _lockedYPos;
        // The world position is taken into the parent's space; only its x and z are used and local
        // y is pinned to 0, so the strip scrolls horizontally.
        position = skins.transform.parent.InverseTransformPoint(position);
        skins.transform.localPosition = new Vector3(position.x, 0, position.z);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        Cursor.visible = true;
    }
}
