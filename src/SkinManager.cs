/*
 * Counts the skins whose SkinUnlocker threshold is at or below BasesDestroyed. The count goes to
 * SkinsAvailable and the last such child's name to LastSkinName. When SkinsAvailable is 0 or
 * unset, it is only set to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
    private int curSkins;
    public GameObject skins;

    void Start()
    {
        curSkins = 0;

        if(PlayerPrefs.GetInt("SkinsAvailable") == 0)
        {
            PlayerPrefs.SetInt("SkinsAvailable", 1);      
        }

        else
        {
            foreach(Transform child in skins.transform)
            {
                // Example: thresholds 0, 5 and 10 with 6 bases destroyed give a count of 2 and the
                // second child's name.
                if(child.gameObject.GetComponent<SkinUnlocker>().basesToDestroy <= PlayerPrefs.GetInt("BasesDestroyed"))
                {
                    curSkins++;
                    PlayerPrefs.SetString("LastSkinName", child.gameObject.name);
                }
            }
            PlayerPrefs.SetInt("SkinsAvailable", curSkins);
        }
        
        Debug.Log("Скины: " + PlayerPrefs.GetInt("SkinsAvailable"));
    }
}
