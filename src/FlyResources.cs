/*
 * Moves the object up to y 2.5 at 10 units per second and removes it above 2.45.
 */
using UnityEngine;

public class FlyResources : MonoBehaviour
{
    private void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, 2.5f, 0), Time.deltaTime * 10);

        if (transform.position.y > 2.45f)
        {
            Destroy(transform.gameObject);
        }
    }
}
