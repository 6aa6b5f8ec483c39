/*
 * Gives an enemy or enemy base one reusable missile. Start takes the helicopter from the parent's
 * EnemyBehavior or EnemyBase and sets the range to 25 or 12.5; EnemyBase wins if both exist. It
 * parks a disabled, transparent missile at local (0, 50, 0). After the first click, while in
 * range, Update rolls at most once per second to relaunch it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileManager : MonoBehaviour
{
    public int missileLevel;
    public GameObject missile;
    public GameObject setPref;
    public GameObject parent;
    public GameObject helicopter;

    GameObject missileInst;
    float randomMissile;
    bool missilesStarted;
    float helicDistance;

    private void Start()
    {
        if(parent.GetComponent<EnemyBehavior>())
        {
            helicopter = parent.GetComponent<EnemyBehavior>().helicopter;
            helicDistance = 25f;
        }

        if(parent.GetComponent<EnemyBase>())
        {
            helicopter = parent.GetComponent<EnemyBase>().helicopter;
            helicDistance = 12.5f;
        }
        
        missileInst = Instantiate(missile, gameObject.transform);
        missileInst.GetComponent<MissileBehavior>().enabled = false;
        missileInst.transform.localPosition = new Vector3(0, 50, 0);
        missileInst.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);

        if(parent.GetComponent<EnemyBehavior>() && parent.GetComponent<EnemyBehavior>().flying == true)
        {
            // For flying enemies the missile moves under setPref, so its later localPosition
            // values are relative to setPref.
            missileInst.transform.parent = setPref.transform;
        }
    }

    private void Update()
    {
        if(helicopter != null && parent != null)
        {
            // The difference is not an absolute value, so an enemy already behind the helicopter
            // stays in range.
            if(parent.transform.position.x - helicopter.transform.position.x <= helicDistance && missilesStarted == false && GameArrangement.clicked == true)
            {
                missileInst.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
                randomMissile = Random.Range(0f, 10f);
                // The launch chance is about missileLevel in 10: with missileLevel 3 it fires on
                // rolls of at least 7. The enabled check keeps an in-flight missile from being
                // reset.
                if(randomMissile >= 10 - missileLevel && missileInst.GetComponent<MissileBehavior>().enabled == false)
                {
                    missileInst.transform.localPosition = Vector3.zero;
                    missileInst.GetComponent<MissileBehavior>().enabled = true;
                }

                missilesStarted = true;
                StartCoroutine(MissileCooldown());
            }
        }
    }

    IEnumerator MissileCooldown()
    {
        yield return new WaitForSeconds(1f);
        missilesStarted = false;
    }
}
