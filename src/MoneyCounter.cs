/*
 * Gives Money a starting value of 350 when unset, then shows it as "$" plus the amount each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyCounter : MonoBehaviour
{
    private void Start()
    {
        if(!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 350);
        }
    }

    private void Update()
    {
        gameObject.GetComponent<Text>().text = "$" + PlayerPrefs.GetInt("Money");
    }
}
