/*
 * Removes the explosion object 1.5 seconds after it appears, using a coroutine timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionBehavior : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(DestroyExplosionObj());
    }

    IEnumerator DestroyExplosionObj()
    {
        yield return new WaitForSeconds(1.5f);

        Destroy(gameObject);
    }
}
