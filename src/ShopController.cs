/*
 * Drives a shop screen made of four upgrade rows, a swipeable skin picker and two VIP subscription
 * prompts. Each frame, each upgrade row reads its level from PlayerPrefs and writes the derived
 * price back under a matching _Price key. It also dims itself with a fade object when the Money
 * pref cannot cover that price. When AdsManager.upgradeFree is set, only the row whose index
 * matches AdsManager.upgradeRandom (0 to 3) shows its adsPrice object instead of a price. The skin
 * picker snaps a scrolling panel to the button nearest a centre marker and enables one bottom
 * button by unlock state, while the subscription classes hide themselves once the Vip pref is 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Upgrade row bound to the BombCount_Level and BombCount_Price prefs, owning upgradeRandom index
/// 0.
/// </summary>
public class UpgradeBombCount : MonoBehaviour
{
    public GameObject level;
    public GameObject price;
    public GameObject descr;
    public GameObject adsPrice;
    public GameObject fade;
    public int startPriceVisible;
    /// <summary>
    /// Copied from the inspector value startPriceVisible in Start; being static, it holds one value
    /// for the class rather than one per instance.
    /// </summary>
    public static int startPrice;

    void Start()
    {
        startPrice = startPriceVisible;
    }

    void Update()
    {
        // While GameArrangement.clicked is true the whole refresh is skipped, so price, fade and
        // description keep their last state.
        if (!GameArrangement.clicked)
        {
            descr.GetComponent<Text>().text = "ONE MORE BOMB (" + PlayerPrefs.GetInt("BombCount_Level") + ")";

            // This reduces to !upgradeFree || upgradeRandom != 0, and the else-if below is its
            // exact complement, so exactly one branch runs per frame.
            if (!AdsManager.upgradeFree || (AdsManager.upgradeFree && AdsManager.upgradeRandom != 0))
            {
                    price.SetActive(true);
                    adsPrice.SetActive(false);
                    // Price is 10 * ceil(startPrice * 1.5^(level + 1) / 10), rounded up to a
                    // multiple of ten; with startPrice 100, level 0 gives 150 / 10 = 15 → 150,
                    // level 1 gives 225 / 10 = 22.5 → 23 → 230. A missing level key reads as 0.
                    PlayerPrefs.SetInt("BombCount_Price", 10 *
                                                          Mathf.CeilToInt((startPrice *
                                                                           Mathf.Pow(1.5f,
                                                                               PlayerPrefs.GetInt(
                                                                                            "BombCount_Level") + 1)) /
                                                                          10));
                    price.GetComponent<Text>().text = "$" + PlayerPrefs.GetInt("BombCount_Price").ToString();

                    // Fade shows when Money is below the stored price and hides otherwise; the
                    // activeSelf checks skip SetActive when the state already matches.
                    if (PlayerPrefs.GetInt("Money") < PlayerPrefs.GetInt("BombCount_Price"))
                    {
                        if (!fade.activeSelf)
                        {
                            fade.SetActive(true);
                        }
                    }
                    else
                    {
                        if (fade.activeSelf)
                        {
                            fade.SetActive(false);
                        }
                    }
                
            }
            else if (AdsManager.upgradeFree && AdsManager.upgradeRandom == 0)
            {
                // Ad-price branch: the price label is swapped for adsPrice and fade is forced off
                // whatever the Money value.
                price.SetActive(false);
                adsPrice.SetActive(true);
                fade.SetActive(false);
            }
        }
    }
}

/// <summary>
/// Same logic as UpgradeBombCount over the BombSize_ prefs, owning upgradeRandom index 1; here the
/// description is written after the price branch.
/// </summary>
public class UpgradeBombSize : MonoBehaviour
{
    public GameObject level;
    public GameObject price;
    public GameObject descr;
    public GameObject adsPrice;
    public GameObject fade;
    public int startPriceVisible;
    public static int startPrice;

    void Start()
    {
        startPrice = startPriceVisible;
    }

    void Update()
    {
        if (!GameArrangement.clicked)
        {
            if (!AdsManager.upgradeFree || (AdsManager.upgradeFree && AdsManager.upgradeRandom != 1))
            {
               
                    price.SetActive(true);
                    adsPrice.SetActive(false);
                    PlayerPrefs.SetInt("BombSize_Price", 10 *
                        Mathf.CeilToInt(
                            (startPrice * Mathf.Pow(1.5f, PlayerPrefs.GetInt("BombSize_Level") + 1)) / 10));
                    price.GetComponent<Text>().text = "$" + PlayerPrefs.GetInt("BombSize_Price").ToString();

                    if (PlayerPrefs.GetInt("Money") < PlayerPrefs.GetInt("BombSize_Price"))
                    {
                        if (!fade.activeSelf)
                        {
                            fade.SetActive(true);
                        }
                    }
                    else
                    {
                        if (fade.activeSelf)
                        {
                            fade.SetActive(false);
                        }
                    }
                
            }
            else if (AdsManager.upgradeFree && AdsManager.upgradeRandom == 1)
            {
                price.SetActive(false);
                adsPrice.SetActive(true);
                fade.SetActive(false);
            }

            descr.GetComponent<Text>().text = "Bomb Power (" + PlayerPrefs.GetInt("BombSize_Level") + ")";
        }
    }
}

/// <summary>
/// Same pattern over the BoomRewards_ prefs, owning upgradeRandom index 2.
/// </summary>
public class UpgradeBoomRewards : MonoBehaviour
{
    public GameObject level;
    public GameObject price;
    public GameObject descr;
    public GameObject adsPrice;
    public GameObject fade;
    public int startPriceVisible;
    public static int startPrice;

    void Start()
    {
        startPrice = startPriceVisible;
    }

    void Update()
    {
        if (!GameArrangement.clicked)
        {
            if (!AdsManager.upgradeFree || (AdsManager.upgradeFree && AdsManager.upgradeRandom != 2))
            {
                
                    price.SetActive(true);
                    adsPrice.SetActive(false);
                    PlayerPrefs.SetInt("BoomRewards_Price", 10 *
                                                            Mathf.CeilToInt((startPrice * Mathf.Pow(1.5f,
                                                                                 PlayerPrefs.GetInt(
                                                                                     "BoomRewards_Level") + 1)) /
                                                                            10));
                    price.GetComponent<Text>().text = "$" + PlayerPrefs.GetInt("BoomRewards_Price").ToString();

                    if (PlayerPrefs.GetInt("Money") < PlayerPrefs.GetInt("BoomRewards_Price"))
                    {
                        if (!fade.activeSelf)
                        {
                            fade.SetActive(true);
                        }
                    }
                    else
                    {
                        if (fade.activeSelf)
                        {
                            fade.SetActive(false);
                        }
                    }
                
            }
            else if (AdsManager.upgradeFree && AdsManager.upgradeRandom == 2)
            {
                price.SetActive(false);
                adsPrice.SetActive(true);
                fade.SetActive(false);
            }

            descr.GetComponent<Text>().text = "Bombing Cash (" + PlayerPrefs.GetInt("BoomRewards_Level") + ")";
        }
    }
}

/// <summary>
/// Same pattern over the OfflineRewards_ prefs, owning upgradeRandom index 3.
/// </summary>
public class UpgradeOfflineRewards : MonoBehaviour
{
    public GameObject level;
    public GameObject price;
    public GameObject descr;
    public GameObject adsPrice;
    public GameObject fade;
    public int startPriceVisible;
    public static int startPrice;

    void Start()
    {
        startPrice = startPriceVisible;
    }

    void Update()
    {
        if (!GameArrangement.clicked)
        {
            if (!AdsManager.upgradeFree || (AdsManager.upgradeFree && AdsManager.upgradeRandom != 3))
            {
                 price.SetActive(true);
                    adsPrice.SetActive(false);
                    PlayerPrefs.SetInt("OfflineRewards_Price", 10 *
                        Mathf.CeilToInt((startPrice * Mathf.Pow(1.5f,
                            PlayerPrefs.GetInt("OfflineRewards_Level") + 1)) / 10));
                    price.GetComponent<Text>().text = "$" + PlayerPrefs.GetInt("OfflineRewards_Price").ToString();

                    if (PlayerPrefs.GetInt("Money") < PlayerPrefs.GetInt("OfflineRewards_Price"))
                    {
                        if (!fade.activeSelf)
                        {
                            fade.SetActive(true);
                        }
                    }
                    else
                    {
                        if (fade.activeSelf)
                        {
                            fade.SetActive(false);
                        }
                    }
                
            }
            else if (AdsManager.upgradeFree && AdsManager.upgradeRandom == 3)
            {
                price.SetActive(false);
                adsPrice.SetActive(true);
                fade.SetActive(false);
            }

            descr.GetComponent<Text>().text = "Offline Cash (" + PlayerPrefs.GetInt("OfflineRewards_Level") + ")";
        }
    }
}


 /*---------------------------------------------------SKIN CONTROLLER ------------------------------------------------------------------------*/


 public class SkinController : MonoBehaviour {

     /// <summary>
     /// Horizontal skin carousel: panel is the scrolled content, and the x of center decides which
     /// button counts as selected.
     /// </summary>
     public RectTransform panel;
     public RectTransform center;
     /// <summary>
     /// Positioning assumes the buttons are evenly spaced and at least two long, and that each
     /// carries SkinUnlocker and Image components.
     /// </summary>
     public GameObject[] buttons;
     /// <summary>
     /// Indices used: 0 when the helicopter already wears this skin, 1 unlocked but not worn, 2
     /// locked by base count, 3 locked VIP skin.
     /// </summary>
     public GameObject[] bottomButtons;
     public GameObject helicopter;
     public GameObject skinsWindow;

     private float[] distance;
     private bool dragging;
     private bool startPositioned;
     private int buttonDistance;
     /// <summary>
     /// Index of the button nearest center, recomputed every Update and read by PickButtonAction.
     /// </summary>
     private int minButtonNum;
     private int bottomButtonsLength;

     void OnEnable()
     {
         bottomButtonsLength = bottomButtons.Length;
         distance = new float[buttons.Length];
         // Spacing comes from the first two buttons' anchored x, so this needs at least two
         // buttons.
         buttonDistance = (int)Mathf.Abs(buttons[1].GetComponent<RectTransform>().anchoredPosition.x - buttons[0].GetComponent<RectTransform>().anchoredPosition.x);

         // Starts the panel centred on the saved skin: with spacing 200 and CurrentSkin 3, x
         // becomes -600; an unsaved skin reads as 0.
         panel.anchoredPosition = new Vector2(PlayerPrefs.GetInt("CurrentSkin") * -buttonDistance, panel.anchoredPosition.y);
     }
     // Update is called once per frame
     void Update ()
     {
         for (int i = 0; i < buttons.Length; i++)
         {
             // World-space x distance, so the result follows the panel's current scroll offset.
             distance[i] = Mathf.Abs(center.transform.position.x - buttons[i].transform.position.x);
         }

         float minDistance = Mathf.Min(distance);

         // On a tie the loop keeps the last matching index.
         for (int a = 0; a < buttons.Length; a++)
         {
             if (minDistance == distance[a])
             {
                 minButtonNum = a;
             }
         }



         // While dragging, neither snapping nor bottom-button selection happens.
         if (!dragging)
         {
             LerpToButton(minButtonNum * -buttonDistance);
             // A VIP skin is unlocked when the Vip pref is 1; any other skin once BasesDestroyed
             // reaches basesToDestroy.
             if ((buttons[minButtonNum].GetComponent<SkinUnlocker>().vip && PlayerPrefs.GetInt("Vip")==1) || (buttons[minButtonNum].GetComponent<SkinUnlocker>().basesToDestroy <= PlayerPrefs.GetInt("BasesDestroyed") && !buttons[minButtonNum].GetComponent<SkinUnlocker>().vip))
             {
                // Sprite equality with the helicopter marks this skin as the one in use.
                if (helicopter.GetComponent<SpriteRenderer>().sprite == buttons[minButtonNum].GetComponent<Image>().sprite)
                {
                    // Bottom buttons are only switched on here, never off; StartDrag clears them,
                    // so after each drag just one is shown.
                    bottomButtons[0].SetActive(true);
                }
                else
                {
                    bottomButtons[1].SetActive(true);
                }
             }
             else if (buttons[minButtonNum].GetComponent<SkinUnlocker>().vip)
             {
                 bottomButtons[3].SetActive(true);
             }
             else
             {
                 bottomButtons[2].SetActive(true);
                 // Shows the remaining count, e.g. basesToDestroy 10 with 4 destroyed gives
                 // "Destroy 6 more bases".
                 bottomButtons[2].GetComponentInChildren<Text>().text = "Destroy " + (buttons[minButtonNum].GetComponent<SkinUnlocker>().basesToDestroy - PlayerPrefs.GetInt("BasesDestroyed"))+" more bases";
             }
         }
     }

     void LerpToButton(int position)
     {
         // Moves deltaTime * 10 of the remaining gap each frame, an ease-out: at 60 fps about a
         // sixth, so a 600 gap first shrinks by roughly 100.
         float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10f);

         panel.anchoredPosition = new Vector2(newX, panel.anchoredPosition.y);
     }

     /// <summary>
     /// Clears every bottom button so the next snap can enable exactly one.
     /// </summary>
     public void StartDrag()
     {
         dragging = true;
         for (int i = 0; i < bottomButtonsLength; i++)
         {
             bottomButtons[i].SetActive(false);
         }

     }

     public void EndDrag()
     {
         dragging = false;
     }

     public void PickButtonAction()
     {
         // Applies the centred button's sprite and saves its index, which OnEnable reads to
         // restore the panel position.
         helicopter.GetComponent<SpriteRenderer>().sprite = buttons[minButtonNum].GetComponent<Image>().sprite;
         PlayerPrefs.SetInt("CurrentSkin", minButtonNum);
         // StartDrag then EndDrag hides the bottom buttons without staying in drag mode, so the
         // next Update enables button 0 for the newly worn skin.
         StartDrag();
         EndDrag();
     }

     public void OpenVipFromSkins(GameObject window)
     {
         // Opens the given window and hides the skins window in its place.
         window.SetActive(true);
         skinsWindow.SetActive(false);
     }
 }
 /*-----------------------------------------------------VIP SHOP CONTROLLER---------------------------------------------------------------*/
 public class SubscriptionButtonBehavior : MonoBehaviour
 {
     /// <summary>
     /// Hides the button at start for VIP players; Update catches a Vip change while it is still
     /// active, and once inactive Unity stops calling Update on it.
     /// </summary>
     void Start()
     {
         if (PlayerPrefs.GetInt("Vip") == 1)
         {
             this.gameObject.SetActive(false);
         }
     }

     void Update()
     {
         if (PlayerPrefs.GetInt("Vip") == 1 && this.gameObject.activeSelf)
         {
             this.gameObject.SetActive(false);
         }
     }
 }

 public class SubscriptionWindowController : MonoBehaviour
 {
     public GameObject gameArr;

     /// <summary>
     /// Static flag, false initially, that Start sets true for any reason to suppress the window.
     /// </summary>
     public static bool dontShowSubscription=false;
     // Use this for initialization
     void Start()
     {
         // Suppressed until TutorialSteps reaches 3.
         if (PlayerPrefs.GetInt("TutorialSteps") < 3)
         {
             dontShowSubscription = true;
         }


         // On the first showing the counter resets to 0; later Starts increment it and show only
         // on multiples of 3, so counts 1 and 2 hide and 3 shows. A window suppressed while this
         // flag is false leaves it false, so the counter resets again.
         if (!GameLoader.firstSubscriptionShowed)
         {
             PlayerPrefs.SetInt("SubscriptionShower", 0);
         }
         else
         {
             PlayerPrefs.SetInt("SubscriptionShower", PlayerPrefs.GetInt("SubscriptionShower") + 1);
             Debug.Log("SubscriptionShower  " + PlayerPrefs.GetInt("SubscriptionShower"));
             if (PlayerPrefs.GetInt("SubscriptionShower")%3 != 0)
             {
                 dontShowSubscription = true;
             }
         }

         if (PlayerPrefs.GetInt("Vip") == 1)
         {
             dontShowSubscription = true;
         }

         // Either hides this window or, when shown, hides gameArr behind it and sets the
         // first-show flag so later Starts use the counter.
         if (dontShowSubscription)
         {
             this.gameObject.SetActive(false);
         }
         else
         {
             gameArr.SetActive(false);
             GameLoader.firstSubscriptionShowed = true;
         }
     }

     void Update()
     {
         // Closes the window as soon as the Vip pref becomes 1.
         if (PlayerPrefs.GetInt("Vip") == 1 && this.gameObject.activeSelf)
         {
             this.gameObject.SetActive(false);
         }
     }
 }
