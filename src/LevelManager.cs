/*
 * Shows one level marker's state from the active scene, whose build index minus one is the current
 * level: an equal levelID shows the button, a lower one the completed mark, a higher one the
 * locked mark. Example: build index 3 makes level 2 playable and level 1 completed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public GameObject button;
    public GameObject locked;
    public GameObject completed;
    public int levelID;
    public int basesToUnlock;

    private void Start() 
    {
        if(SceneManager.GetActiveScene().buildIndex - 1 == levelID)
        {
            button.SetActive(true);
            locked.SetActive(false);
            completed.SetActive(false);
        }
        else if(SceneManager.GetActiveScene().buildIndex - 1 > levelID)
        {
            button.SetActive(false);
            locked.SetActive(false);
            completed.SetActive(true);
        }
        else
        {
            button.SetActive(false);
            locked.SetActive(true);
            completed.SetActive(false);
        }
    }
}
