using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of build index 0. It opens the level picker, and keeps for the whole run whether the
/// subscription window has shown once.
/// </summary>
public class GameLoader : MonoBehaviour
{
    public static bool firstSubscriptionShowed;

    void Start()
    {
        SceneManager.LoadScene(1);
    }
}
