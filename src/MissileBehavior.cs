/*
 * Moves a missile left by missileSpeed local units each frame once play has started, until game
 * over. Touching a bomb, the helicopter or an explosion replaces it with an explosion. Touching a
 * MissileDestroyer parks it, disabled, for reuse.
 */
using UnityEngine;

public class MissileBehavior : MonoBehaviour
{
    public GameObject explosionPref;
    public float missileSpeed;
    GameObject explosionInst;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Bomb" || other.gameObject.tag == "Helicopter" || other.gameObject.tag == "Explosion")
        {
            // Explosion is made a child of the missile's parent, so it outlives the missile, and
            // scaled by the missile's scale.
            explosionInst = Instantiate(explosionPref, gameObject.transform.position, Quaternion.identity, gameObject.transform.parent);
            explosionInst.transform.localScale = new Vector3(explosionInst.transform.localScale.x * gameObject.transform.localScale.x, explosionInst.transform.localScale.y * gameObject.transform.localScale.y, explosionInst.transform.localScale.z * gameObject.transform.localScale.z);
            Destroy(gameObject);
        }

        if(other.gameObject.tag == "MissileDestroyer")
        {
            // The missile is parked at local (0, 50, 0) with the script disabled, the same idle
            // state that MissileManager and TankMissile set up and check before relaunching.
            gameObject.transform.localPosition = new Vector3(0, 50, 0);
            gameObject.GetComponent<MissileBehavior>().enabled = false;
        }
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        if(GameArrangement.clicked == true && GameArrangement.gameOver == false)
        {
            gameObject.transform.localPosition -= new Vector3(missileSpeed, 0, 0);
        }
    }
}
