/*
 * Turns a dropped bomb into an explosion when it touches anything other than the helicopter,
 * another bomb, an explosion, an enemy spawner or land.
 */
using UnityEngine;

public class BombBehavior : MonoBehaviour
{
    public GameObject explosionPref;
    public GameObject world;

    private GameObject explosionInst;

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag != "Helicopter" 
            && other.gameObject.tag != "Bomb" 
            && other.gameObject.tag != "Explosion" 
            && other.gameObject.tag != "EnemySpawner"
            && other.gameObject.tag != "Land"
            )
        {
            explosionInst = Instantiate(explosionPref, this.gameObject.transform.position, Quaternion.identity, world.transform);
            // Local scale is reset to one after parenting, so the explosion takes its size from
            // the world object's scale; the bomb is removed right after.
            explosionInst.transform.localScale = Vector3.one;
            Destroy(this.gameObject);
        }
    }
}
