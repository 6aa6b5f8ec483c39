/*
 * Runs a flight: the first tap on this object starts the helicopter, and later taps drop bombs
 * while curBombs lasts. FixedUpdate moves the helicopter right until x -3, then scrolls the world
 * left instead, while a marker tracks progress on the bar. The static gameOver and clicked flags
 * are read by other classes, EnemyBehavior among them, and bomb count and size come from
 * PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class GameArrangement : MonoBehaviour
{
    bool bombTimerOn, upgradesHid;

    GameObject BombInst;

    SubscriptionInfo curSubscription;

    [HideInInspector] public int curBombs;

    public float helicSpeed;

    public GameObject helicopter, world, bombPref, buttons, leftButtons, subscrButton, tutorial, elementsDestroyer, missileDestroyer, enemyEnabler, miniPlayer, background, sky, bar, baseMeter;

    public static bool gameOver, clicked;

    public GameObject bombCounter;

    /// <summary>
    /// Static fields keep their values across scene loads, so each run resets them here.
    /// </summary>
    void Start()
    {
        upgradesHid = false;

        clicked = false;

        gameOver = false;

        UpdateBombCounter();

        bombCounter.GetComponent<Text>().text = "Bombs: " + curBombs.ToString();

        tutorial.SetActive(true);

        baseMeter.SetActive(false);

        CollectOffline.isActive = false;

        SubscriptionWindowController.dontShowSubscription = false;
    }

    /// <summary>
    /// The first release starts the flight: physics on, upward velocity from JumpSpeed, a -12.5
    /// degree tilt and one more tutorial step; later releases throw bombs, two at once when the Vip
    /// pref is 1.
    /// </summary>
    private void OnMouseUp()
    {
        if (!clicked)
        {
            clicked = true;

            gameObject.GetComponent<BoxCollider>().size = new Vector2(2.4f, 2f);

            helicopter.GetComponent<Rigidbody2D>().simulated = true;

            helicopter.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, PlayerPrefs.GetFloat("JumpSpeed"));

            helicopter.transform.eulerAngles = new Vector3(0, 0, -12.5f);

            buttons.GetComponent<Animation>().Play();

            leftButtons.GetComponent<Animation>().Play();

            subscrButton.SetActive(false);

            PlayerPrefs.SetInt("TutorialSteps", (PlayerPrefs.GetInt("TutorialSteps") + 1));

            tutorial.SetActive(false);

            baseMeter.SetActive(true);
        }
        else
        {
            if (curBombs > 0 && !Helicopter.lostControl)
            {
                if (PlayerPrefs.GetInt("Vip") != 1)
                {
                    ThrowBomb();
                }
                else
                {
                    ThrowBombVip();
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // Until the first tap the count is reloaded from BombCount each step; the label is only
        // written in Start and on throws.
        if (!clicked && !gameOver)
        {
            UpdateBombCounter();
        }

        if (clicked && !gameOver)
        {
            // The marker moves helicSpeed times bar width over 0.75 of background width, so a bar
            // of 300 and background of 200 give 2 × helicSpeed per step.
            miniPlayer.transform.localPosition = miniPlayer.transform.localPosition + new Vector3(helicSpeed * (bar.GetComponent<RectTransform>().sizeDelta.x / ((background.GetComponent<SpriteRenderer>().size.x / 2) * 1.5f)), 0, 0);

            // Below x -3 the helicopter, both destroyers and the enemy enabler move right
            // together; past it the helicopter holds still while world slides left and sky moves
            // right locally.
            if (helicopter.transform.position.x < -3f)
            {
                helicopter.transform.position = helicopter.transform.position + new Vector3(helicSpeed, 0, 0);

                elementsDestroyer.transform.position = elementsDestroyer.transform.position + new Vector3(helicSpeed, 0, 0);

                missileDestroyer.transform.position = missileDestroyer.transform.position + new Vector3(helicSpeed, 0, 0);

                enemyEnabler.transform.position = enemyEnabler.transform.position + new Vector3(helicSpeed, 0, 0);
            }
            else
            {
                world.transform.position = world.transform.position + new Vector3(-helicSpeed, 0, 0);

                sky.transform.localPosition = sky.transform.localPosition + new Vector3(helicSpeed, 0, 0);
            }
        }
    }

    void ThrowBomb()
    {
        // bombTimerOn blocks throws during BombCoolDown, and the null check stops spawning once
        // the helicopter object is destroyed.
        if (!bombTimerOn && helicopter != null)
        {
            bombTimerOn = true;

            BombInst = Instantiate(bombPref, new Vector3(helicopter.transform.position.x, helicopter.transform.position.y - 0.5f, helicopter.transform.position.z), Quaternion.identity, world.transform);

            BombInst.transform.localScale = new Vector3(PlayerPrefs.GetFloat("BombSize"), PlayerPrefs.GetFloat("BombSize"), 0);

            // The collider grows 0.01 per BombSize unit, so BombSize 5 gives 0.45 by 0.85;
            // parenting to world makes the bomb scroll with the level.
            BombInst.GetComponent<BoxCollider2D>().size = new Vector2(0.4f + PlayerPrefs.GetFloat("BombSize") / 100, 0.8f + PlayerPrefs.GetFloat("BombSize") / 100);

            BombInst.GetComponent<BombBehavior>().world = world;

            BombInst.AddComponent<Rigidbody2D>();

            BombInst.GetComponent<Rigidbody2D>().AddForce(new Vector2(500f, 0f));

            // Each throw also resets the helicopter's upward velocity, so dropping a bomb is a hop
            // too.
            helicopter.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, PlayerPrefs.GetFloat("JumpSpeed"));

            curBombs--;

            bombCounter.GetComponent<Text>().text = "Bombs: " + curBombs.ToString();

            StartCoroutine(BombCoolDown());
        }
    }

    void ThrowBombVip()
    {
        if (!bombTimerOn && helicopter != null)
        {
            bombTimerOn = true;

            // Builds the same bomb twice, 0.5 units ahead of and behind the helicopter, and takes
            // one from curBombs for the pair.
            BombInst = Instantiate(bombPref, new Vector3(helicopter.transform.position.x + 0.5f, helicopter.transform.position.y - 0.5f, helicopter.transform.position.z), Quaternion.identity, world.transform);

            BombInst.transform.localScale = new Vector3(PlayerPrefs.GetFloat("BombSize"), PlayerPrefs.GetFloat("BombSize"), 0);

            BombInst.GetComponent<BoxCollider2D>().size = new Vector2(0.4f + PlayerPrefs.GetFloat("BombSize") / 100, 0.8f + PlayerPrefs.GetFloat("BombSize") / 100);

            BombInst.GetComponent<BombBehavior>().world = world;

            BombInst.AddComponent<Rigidbody2D>();

            BombInst.GetComponent<Rigidbody2D>().AddForce(new Vector2(500f, 0f));

            helicopter.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, PlayerPrefs.GetFloat("JumpSpeed"));

            bombTimerOn = true;

            BombInst = Instantiate(bombPref, new Vector3(helicopter.transform.position.x - 0.5f, helicopter.transform.position.y - 0.5f, helicopter.transform.position.z), Quaternion.identity, world.transform);

            BombInst.transform.localScale = new Vector3(PlayerPrefs.GetFloat("BombSize"), PlayerPrefs.GetFloat("BombSize"), 0);

            BombInst.GetComponent<BoxCollider2D>().size = new Vector2(0.4f + PlayerPrefs.GetFloat("BombSize") / 100, 0.8f + PlayerPrefs.GetFloat("BombSize") / 100);

            BombInst.GetComponent<BombBehavior>().world = world;

            BombInst.AddComponent<Rigidbody2D>();

            BombInst.GetComponent<Rigidbody2D>().AddForce(new Vector2(500f, 0f));

            helicopter.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, PlayerPrefs.GetFloat("JumpSpeed"));

            curBombs--;

            bombCounter.GetComponent<Text>().text = "Bombs: " + curBombs.ToString();

            StartCoroutine(BombCoolDown());
        }
    }

    IEnumerator BombCoolDown()
    {
        // WaitForSeconds runs on scaled game time.
        yield return new WaitForSeconds(0.05f);

        bombTimerOn = false;
    }

    public void UpdateBombCounter()
    {
        curBombs = PlayerPrefs.GetInt("BombCount");
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // The time is saved on both pause and resume; on resume the Facebook SDK records an app
        // activation, initializing first if not ready.
        PlayerPrefs.SetString("QuitTime", System.DateTime.Now.ToString());
        if (!pauseStatus)
        {
            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                Facebook.Unity.FB.Init(() =>
        {
            Facebook.Unity.FB.ActivateApp();
        });
            }
        }
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetString("QuitTime", System.DateTime.Now.ToString());
    }
}
