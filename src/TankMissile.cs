/*
 * Gives an enemy one reusable missile, parked disabled at local (0, 50, 0); the parent must have
 * an EnemyBehavior. The first frame the helicopter is within 30 units, the missile launches with
 * about a 30% chance on a roll of at least 7, and ThrowMissile starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankMissile : MonoBehaviour
{
    public GameObject missile;
    public GameObject parent;
    public GameObject helicopter;

    GameObject missileInst;
    float randomMissile;
    bool missilesStarted;

    private void Start()
    {
        helicopter = parent.GetComponent<EnemyBehavior>().helicopter;
        missileInst = Instantiate(missile, gameObject.transform);
        missileInst.GetComponent<MissileBehavior>().enabled = false;
        missileInst.transform.localPosition = new Vector3(0, 50, 0);
    }

    private void Update()
    {
        if(helicopter != null)
        {
            // missilesStarted is never reset, so this branch runs once per instance.
            if(parent.transform.position.x - helicopter.transform.position.x <= 30f && missilesStarted == false)
            {
                randomMissile = Random.Range(0f, 10f);
                if(randomMissile >= 7 && missileInst.GetComponent<MissileBehavior>().enabled == false)
                {
                    missileInst.transform.localPosition = Vector3.zero;
                    missileInst.GetComponent<MissileBehavior>().enabled = true;
                }

                missilesStarted = true;
                StartCoroutine(ThrowMissile());
            }
        }
    }

    IEnumerator ThrowMissile()
    {
        // The loop runs until the object is destroyed or deactivated. Each second it retries with
        // about a 20% chance, on a roll of at least 8, whenever the missile is idle, without
        // checking distance.
        while(true)
        {
            randomMissile = Random.Range(0f, 10f);
            if(randomMissile >= 8 && missileInst.GetComponent<MissileBehavior>().enabled == false)
            {
                missileInst.transform.localPosition = Vector3.zero;
                missileInst.GetComponent<MissileBehavior>().enabled = true;
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
