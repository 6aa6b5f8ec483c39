/*
 * Both Unity callbacks have empty bodies, so the component does nothing.
 */
using UnityEngine;

public class SkinsWindow : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
