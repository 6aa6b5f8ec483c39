/*
 * Prepares the player helicopter and ends the run when it is hit. Awake restores the saved skin
 * sprite and turns the upgrade levels in PlayerPrefs into BombCount, BombSize and JumpSpeed.
 * Update keeps rewriting those values until GameArrangement.clicked is true. On a hit it sets the
 * shared GameArrangement.gameOver flag, hides itself and counts and logs the flight; after one
 * second it shows the collect window and destroys itself. Fog sets the static lostControl flag
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Helicopter : MonoBehaviour
{
    public GameObject explosionPref;
    public GameObject world;
    public GameObject collectWindow;
    public GameObject gameArr;
    public GameObject skins;
    public GameObject enemySpawner;
    public float startBombSize;
    public float jumpSpeed;
    public int startBombs;

    GameObject explosionInst;

    bool gameNotFirstSession;

    public static bool lostControl;
    public GameObject lostControlText;

    private void Awake()
    {
        // Static fields keep their value across scene loads, so each new helicopter starts with
        // control restored.
        lostControl = false;

        // A saved index copies that skin button's sprite. An index outside the buttons array
        // matches nothing, which leaves the sprite as set in the scene.
        if(PlayerPrefs.HasKey("CurrentSkin"))
        {
            for(int i = 0; i < skins.GetComponent<SkinController>().buttons.Length; i++)
            {
                if(i == PlayerPrefs.GetInt("CurrentSkin"))
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = skins.GetComponent<SkinController>().buttons[i].GetComponent<Image>().sprite;
                }
            }
        }
        else
        {
            // With no saved skin, the index of the button whose sprite matches the current one is
            // saved. If several match the last one wins, and with no match the key stays unset.
            for(int i = 0; i < skins.GetComponent<SkinController>().buttons.Length; i++)
            {
                if(gameObject.GetComponent<SpriteRenderer>().sprite == skins.GetComponent<SkinController>().buttons[i].GetComponent<Image>().sprite)
                {
                    PlayerPrefs.SetInt("CurrentSkin", i);
                }
            }
        }

        // Each BombCount_Level adds one bomb to startBombs; a missing key reads as 0.
        if(PlayerPrefs.GetInt("BombCount_Level") > 0)
        {
            PlayerPrefs.SetInt("BombCount", startBombs + PlayerPrefs.GetInt("BombCount_Level"));
        }
        else
        {
            PlayerPrefs.SetInt("BombCount", startBombs);
        }

        // Each BombSize_Level adds 0.05 to both bomb size and jump speed, with the jump bonus
        // capped at 0.5 from level 10. Example: level 4 gives startBombSize + 0.2 and jumpSpeed +
        // 0.2, while level 12 gives +0.6 and +0.5.
        if(PlayerPrefs.GetInt("BombSize_Level") > 0)
        {
            PlayerPrefs.SetFloat("BombSize", startBombSize + (PlayerPrefs.GetInt("BombSize_Level") / 20f));
            if(PlayerPrefs.GetInt("BombSize_Level") < 10)
            {
                PlayerPrefs.SetFloat("JumpSpeed", jumpSpeed + (PlayerPrefs.GetInt("BombSize_Level") / 20f));
            }
            else
            {
                PlayerPrefs.SetFloat("JumpSpeed", jumpSpeed + 0.5f);
            }
        }
        else
        {
            PlayerPrefs.SetFloat("BombSize", startBombSize);
            PlayerPrefs.SetFloat("JumpSpeed", jumpSpeed);
        }
    }

    private void Start()
    {
        StartCoroutine(spawnEnemiesDelay());
        // This is the top-left screen corner in world space; the helicopter is placed 1.9 units
        // right of the left edge, keeping its y and z.
        Vector3 screenPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));
        gameObject.transform.position = new Vector3(screenPoint.x + 1.9f, gameObject.transform.position.y, gameObject.transform.position.z);
    }

    private void Update()
    {
        // Repeats the Awake computation each frame before the first click, so level changes made
        // before play starts are reflected.
        if(GameArrangement.clicked == false)
        {
            if(PlayerPrefs.GetInt("BombCount_Level") > 0)
            {
                PlayerPrefs.SetInt("BombCount", startBombs + PlayerPrefs.GetInt("BombCount_Level"));
            }
            else
            {
                PlayerPrefs.SetInt("BombCount", startBombs);
            }

            if(PlayerPrefs.GetInt("BombSize_Level") > 0)
            {
                PlayerPrefs.SetFloat("BombSize", startBombSize + (PlayerPrefs.GetInt("BombSize_Level") / 20f));
                if(PlayerPrefs.GetInt("BombSize_Level") < 10)
                {
                    PlayerPrefs.SetFloat("JumpSpeed", jumpSpeed + (PlayerPrefs.GetInt("BombSize_Level") / 20f));
                }
                else
                {
                    PlayerPrefs.SetFloat("JumpSpeed", jumpSpeed + 0.5f);
                }
            }
            else
            {
                PlayerPrefs.SetFloat("BombSize", startBombSize);
                PlayerPrefs.SetFloat("JumpSpeed", jumpSpeed);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Any tag outside this list counts as a hit and ends the flight, once.
        if (other.gameObject.tag != "Bomb" && other.gameObject.tag != "Destroyer" && other.gameObject.tag != "Explosion" && other.gameObject.tag != "EnemySpawner" && other.gameObject.tag != "Fog"  && other.gameObject.tag != "Land" && !GameArrangement.gameOver) 
        {
            explosionInst = Instantiate(explosionPref, gameObject.transform.position, Quaternion.identity, world.transform);
            // Each axis of the explosion's scale is multiplied by the helicopter's, so a 0.5-scale
            // helicopter yields a half-size explosion.
            explosionInst.transform.localScale = new Vector3(explosionInst.transform.localScale.x * gameObject.transform.localScale.x, explosionInst.transform.localScale.y * gameObject.transform.localScale.y, explosionInst.transform.localScale.z * gameObject.transform.localScale.z);
            GameArrangement.gameOver = true;
            // The helicopter is made fully transparent rather than destroyed, so the coroutine
            // below can still run on this object.
            gameObject.GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
            if(lostControlText.activeSelf)
            {
                lostControlText.SetActive(false);
            }
            StartCoroutine(waitForCollectWindow());

            PlayerPrefs.SetInt("Flights", PlayerPrefs.GetInt("Flights") + 1);
            LogFlightsEvent(PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
        }

        // Fog is in the ignored tags above, so it never explodes the helicopter; it only flags
        // loss of control, even after game over.
        if(other.gameObject.tag == "Fog")
        {
            lostControl = true;
            lostControlText.SetActive(true);
        }
    }

    IEnumerator waitForCollectWindow()
    {
        yield return new WaitForSeconds(1f);
        collectWindow.SetActive(true);
        Destroy(gameObject);
    }

    IEnumerator spawnEnemiesDelay()
    {
        yield return new WaitForSeconds(0.1f);
        enemySpawner.SetActive(true);
    }

    /// <summary>
    /// The dictionary carries the level and base name, and valToSum becomes the event value as a
    /// nullable float.
    /// </summary>
    public void LogFlightsEvent(int levelNumber, string baseName, double valToSum)
    {
        var parameters = new Dictionary<string, object>();
        parameters["levelNumber"] = levelNumber;
        parameters["baseName"] = baseName;
        FB.LogAppEvent(
            "Flights",
        (float?)valToSum,
        parameters
        );
    }
}
