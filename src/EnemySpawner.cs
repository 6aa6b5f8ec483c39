/*
 * Unity component that holds an array of GameObjects and defines no behaviour.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    /// <summary>
    /// Being public, Unity serializes this array and lists it in the Inspector.
    /// </summary>
    public GameObject[] setsAvailable;
}
