/*
 * Shows the sprite of the skin button at index SkinToGive; that index must lie within the buttons
 * array.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewSkinWindow : MonoBehaviour
{
    public GameObject lastSkinImage;
    public GameObject skins;

    void Start()
    {
        lastSkinImage.GetComponent<Image>().sprite = skins.GetComponent<SkinController>().buttons[PlayerPrefs.GetInt("SkinToGive")].GetComponent<Image>().sprite;    
    }
}
