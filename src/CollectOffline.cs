/*
 * Builds the offline-earnings window from the Days, Hours and Minutes of LevelPicker.ts. Under ten
 * minutes the window is skipped. Otherwise the reward grows with the hours counted, is capped at
 * maxHours, is doubled for VIP and is raised by the offline-rewards upgrade. Update keeps the
 * texts and the static cashForOfflineWithBonus current each frame, and Buttons.GetOfflineMoney
 * credits that amount.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;

public class CollectOffline : MonoBehaviour
{
    public GameObject rewards;
    public GameObject bonus;
    public GameObject getMoneyButton;
    public GameObject getX2Button;
    public GameObject gameArr;
    public int cashForOffline;
    public int maxHours;
    float cashModifier;
    int cashForOfflineForTime;
    public static int cashForOfflineWithBonus;
    public static int cashForOfflineModifier;

    public static bool showX2Button;
    public static bool isActive;

    void Start()
    {
        cashForOfflineModifier = 1;
        showX2Button = true;
        // With no days, no hours and fewer than 10 minutes, "QuitTime" is removed and the window
        // deactivates itself.
        if (LevelPicker.ts.Days == 0 && LevelPicker.ts.Hours == 0 && LevelPicker.ts.Minutes < 10f)
        {
            Debug.Log("Don't show the offline window");
            PlayerPrefs.DeleteKey("QuitTime");
            this.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("Show the offline window");
            SubscriptionWindowController.dontShowSubscription = true;
            gameArr.SetActive(false);
            if (PlayerPrefs.GetInt("OfflineRewards_Level") > 0)
            {
                // Each upgrade level adds 20%, so level 2 gives 1 + 2 / 5 = 1.4; the float cast
                // keeps the division from truncating. The reward text moves up to make room for
                // the bonus line.
                PlayerPrefs.SetFloat("OfflineRewards", 1f + (float)PlayerPrefs.GetInt("OfflineRewards_Level") / 5);
                rewards.transform.localPosition = new Vector3(0f, -1f, 0f);
                bonus.transform.localPosition = new Vector3(0f, -55f, 0f);
                bonus.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetFloat("OfflineRewards", 1f);
                rewards.transform.localPosition = new Vector3(0f, -23f, 0f);
            }
            // Hours as a fraction: 1 day, 2 hours and 30 minutes give 24 + 2 + 0.5 = 26.5.
            cashModifier = LevelPicker.ts.Days * 24 + LevelPicker.ts.Hours + (LevelPicker.ts.Minutes / 60f);
            // Above maxHours the full cashForOffline is paid (twice for VIP), with no further
            // growth.
            if (cashModifier > maxHours)
            {
                if (PlayerPrefs.GetInt("Vip") != 1)
                {
                    cashForOfflineForTime = cashForOffline;
                }
                else
                {
                    cashForOfflineForTime = cashForOffline * 2;
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Vip") != 1)
                {
                    // The proportional share is rounded up: cashForOffline 100, maxHours 8 and 2.5
                    // hours give ceil(31.25) = 32.
                    cashForOfflineForTime = Mathf.CeilToInt(cashForOffline * (cashModifier / maxHours));
                }
                else
                {
                    cashForOfflineForTime = Mathf.CeilToInt(cashForOffline * (cashModifier / maxHours))*2;
                }

                // A zero time-scaled amount is raised to 1; the capped branch above has no such
                // floor.
                if (cashForOfflineForTime == 0)
                {
                    cashForOfflineForTime = 1;
                }
                Debug.Log("CashForOfflineForTime " + cashForOfflineForTime);
            }
        }
    }
    void OnEnable()
    {
        isActive = true;
    }
    // Update is called once per frame
    void Update()
    {
            rewards.GetComponent<Text>().text = "$" + cashForOfflineForTime * cashForOfflineModifier;
        // With 32, a modifier of 1 and a multiplier of 1.4, the total is ceil(44.8) = 45 and the
        // bonus line shows +$13; a modifier of 2 doubles the base amount before the multiplier.
        cashForOfflineWithBonus = (int)Mathf.Ceil(cashForOfflineForTime * cashForOfflineModifier * PlayerPrefs.GetFloat("OfflineRewards"));
        bonus.GetComponent<Text>().text = "+$" + (cashForOfflineWithBonus - cashForOfflineForTime * cashForOfflineModifier);
        // Once doubled or disallowed, the x2 button hides and the collect button moves to x = 0;
        // the activeSelf check makes this happen only once.
        if (cashForOfflineModifier == 2 || (!showX2Button))
        {
            if (getX2Button.activeSelf)
            {
                getMoneyButton.transform.localPosition = new Vector3(0f, getMoneyButton.transform.localPosition.y, getMoneyButton.transform.localPosition.z);
                getX2Button.SetActive(false);
            }
        }
    }
}
