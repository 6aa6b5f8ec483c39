using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives an enemy a hidden missile that is released, with a 30% chance, once the helicopter is
/// within 30 units, and then with a 20% chance each second.
/// </summary>
public class HelicMissile : MonoBehaviour
{
    public GameObject missile;

    public GameObject setPref;

    public GameObject parent;

    public GameObject helicopter;

    GameObject missileInst;

    float randomMissile;

    bool missilesStarted;

    void Start()
    {
        helicopter = parent.GetComponent<EnemyBehavior>().helicopter;

        missileInst = Instantiate(missile, gameObject.transform);

        missileInst.GetComponent<MissileBehavior>().enabled = false;

        // Spawned 50 units up and disabled so it sits out of view until launched.
        missileInst.transform.localPosition = new Vector3(0, 50, 0);

        missileInst.transform.parent = setPref.transform;
    }

    void Update()
    {
        if (helicopter != null)
        {
            // This roll happens only once; missilesStarted stops later rerolls, and ThrowMissile
            // rolls on from then.
            if (parent.transform.position.x - helicopter.transform.position.x <= 30f && !missilesStarted)
            {
                randomMissile = Random.Range(0f, 10f);

                // Range 0 to 10 with a threshold of 7 gives about a 30% launch chance.
                if (randomMissile >= 7f)
                {
                    if (!missileInst.GetComponent<MissileBehavior>().enabled)
                    {
                        missileInst.transform.localPosition = Vector3.zero;

                        missileInst.GetComponent<MissileBehavior>().enabled = true;
                    }
                }

                missilesStarted = true;

                StartCoroutine(ThrowMissile());
            }
        }
    }

    /// <summary>
    /// Started once the helicopter is in range; each second it gives a 20% launch chance.
    /// </summary>
    IEnumerator ThrowMissile()
    {
        while (true)
        {
            randomMissile = Random.Range(0f, 10f);

            if (randomMissile >= 8f)
            {
                if (!missileInst.GetComponent<MissileBehavior>().enabled)
                {
                    missileInst.transform.localPosition = Vector3.zero;

                    missileInst.GetComponent<MissileBehavior>().enabled = true;
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
