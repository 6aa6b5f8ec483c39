/*
 * Shows only the tutorial step stored in TutorialSteps. Before step 2 the side and subscription
 * buttons are hidden, and before step 1 the money counter too. From the last index on steps[3] is
 * shown, and the completion event is logged each time Start runs at exactly that index.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public GameObject[] steps;
    public GameObject leftButtons;
    public GameObject rightButtons;
    public GameObject moneyCounter;
    public GameObject subscrButton;

    private void Start()
    {
        foreach(GameObject g in steps)
        {
            g.SetActive(false);
        }

        // Example with 4 steps: values 0 to 2 show that step, 3 logs and shows steps[3], and 5
        // shows steps[3] without logging.
        if(PlayerPrefs.GetInt("TutorialSteps") < (steps.Length-1))
        {
            steps[PlayerPrefs.GetInt("TutorialSteps")].SetActive(true);
            if(PlayerPrefs.GetInt("TutorialSteps") < 2)
            {
                leftButtons.SetActive(false);
                rightButtons.SetActive(false);
                subscrButton.SetActive(false);

                if(PlayerPrefs.GetInt("TutorialSteps") < 1)
                {
                    moneyCounter.SetActive(false);
                }
            }
        }
        else
        {
            if(PlayerPrefs.GetInt("TutorialSteps") == (steps.Length-1))
            {
                LogTutorialCompleteEvent();
            }
            steps[3].SetActive(true);
        }
    }

    

    public void LogTutorialCompleteEvent()
    {
        FB.LogAppEvent("TutorialComplete", null, null);
    }
}
