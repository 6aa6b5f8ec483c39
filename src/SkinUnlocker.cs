/*
 * Unity component holding a skin's unlock settings and state, without behaviour.
 */
using UnityEngine;

public class SkinUnlocker : MonoBehaviour {
    public bool vip;
    public int basesToDestroy;
    /// <summary>
    /// Still public and serialized, just not shown in the Inspector.
    /// </summary>
    [HideInInspector]
    public bool unlocked;
}
