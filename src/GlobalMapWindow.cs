using UnityEngine;

/// <summary>
/// Hides the side buttons while the map is showing and brings them back when it closes.
/// </summary>
public class GlobalMapWindow : MonoBehaviour
{
    public GameObject leftButtons, rightButtons;

    private bool mapShown;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update does not run once the map is closed, so closing runs it one last time.
    void OnDisable()
    {
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // mapShown makes each change happen only once per open or close.
        if (gameObject.activeSelf && !mapShown)
        {
            leftButtons.SetActive(false);
            rightButtons.SetActive(false);
            mapShown = true;
        }
        else if (!gameObject.activeSelf && mapShown)
        {
            leftButtons.SetActive(true);
            rightButtons.SetActive(true);
            mapShown = false;
        }
    }
}
