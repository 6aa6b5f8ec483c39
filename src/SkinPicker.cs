/*
 * Reacts to skin objects entering this trigger in the shop by enlarging the skin to 2 and showing
 * exactly one button. That button is picked when the skin already is the helicopter's sprite, pick
 * when BasesDestroyed unlocks it, and unlock otherwise. Leaving resets the scale to 1.5 and hides
 * all three buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinPicker : MonoBehaviour
{
    public GameObject helicopter;
    public GameObject pickButton;
    public GameObject pickedButton;
    public GameObject unlockButton;

    public static Sprite curSkin;
    public static GameObject curSkinObj;

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Skin")
        {
            other.transform.localScale = new Vector3(2, 2, 2);
            if(other.GetComponent<SkinUnlocker>().basesToDestroy <= PlayerPrefs.GetInt("BasesDestroyed"))
            {
                if(helicopter.GetComponent<SpriteRenderer>().sprite == other.GetComponent<SpriteRenderer>().sprite)
                {
                    pickedButton.SetActive(true);
                    pickButton.SetActive(false);
                    unlockButton.SetActive(false);
                }
                else
                {
                    // Only the pick case updates these statics, so the other cases keep the last
                    // pickable skin.
                    curSkin = other.GetComponent<SpriteRenderer>().sprite;
                    curSkinObj = other.gameObject;
                    pickedButton.SetActive(false);
                    pickButton.SetActive(true);
                    unlockButton.SetActive(false);
                }
            }
            else
            {
                pickedButton.SetActive(false);
                pickButton.SetActive(false);
                unlockButton.SetActive(true);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if(other.tag == "Skin")
        {
            other.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            pickedButton.SetActive(false);
            pickButton.SetActive(false);
            unlockButton.SetActive(false);
        }
    }
}
