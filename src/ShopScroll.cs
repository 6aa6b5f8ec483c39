/*
 * Drags the cubes row along x with y locked, using mouse events on this object's collider. Each
 * frame it eases the row back into x 0 to -35 at 40 units per second. Start first centres the row
 * on the child named by CurrentSkinName.
 */
using UnityEngine;

public class ShopScroll : MonoBehaviour
{
    public GameObject cubes;

    private Vector3 screenPoint;
    private Vector3 offset;
    private float _lockedYPos;

    private void Start()
    {
        // GetComponentInChildren<Transform> returns the cubes' own transform first, so the loop
        // visits its direct children. A child at local x 10 moves the row to x -10.
        foreach(Transform child in cubes.GetComponentInChildren<Transform>().transform)
        {
            if(child.gameObject.name == PlayerPrefs.GetString("CurrentSkinName"))
            {
                cubes.transform.position = new Vector3(-child.gameObject.transform.localPosition.x, cubes.transform.position.y, cubes.transform.position.z);
            }
        }
    }

    private void Update()
    {
        if(cubes.transform.position.x > 0)
        {
            cubes.transform.position = Vector3.MoveTowards(cubes.transform.position, new Vector3(0, cubes.transform.position.y, cubes.transform.position.z), Time.deltaTime * 40);
        }

        if(cubes.transform.position.x < -35)
        {
            cubes.transform.position = Vector3.MoveTowards(cubes.transform.position, new Vector3(-35, cubes.transform.position.y, cubes.transform.position.z), Time.deltaTime * 40);
        }
    }

    private void OnMouseDown()
    {
        // The row's screen depth is kept so pointer positions are converted at that same depth
        // during the drag.
        screenPoint = Camera.main.WorldToScreenPoint(cubes.transform.position);
        _lockedYPos = cubes.transform.position.y;
        offset = cubes.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        Cursor.visible = false;
    }

    private void OnMouseDrag()
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 position = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        position.y = _lockedYPos;
        cubes.transform.position = position;
    }

    private void OnMouseUp()
    {
        Cursor.visible = true;
    }
}
