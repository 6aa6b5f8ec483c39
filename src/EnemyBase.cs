/*
 * Models an enemy base whose health is kept in PlayerPrefs under its object name, so damage
 * survives scene reloads. Bombs, explosions and the helicopter each subtract the "BombSize"
 * damage. At zero HP the base explodes, adds its price to CollectWindow.cashForLevel, raises the
 * "BasesDestroyed" total, logs analytics and checks whether that total unlocks a skin or a level,
 * setting the static flags that Buttons and CollectWindow read.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class EnemyBase : MonoBehaviour
{
    public int price;
    public float baseHP;
    public GameObject explosionPref;
    public GameObject world;
    public GameObject textPref;
    public GameObject baseHPImage;
    public GameObject skins;
    public GameObject levels;
    public GameObject helicopter;

    GameObject explosionInst;
    GameObject textInst;
    float bombDamage;
    float curBaseHP;

    bool damaged;
    bool knowYPosition;

    public static bool showNewSkinWindowSwitcher;
    public static bool showLevelWindow;


    // Start is called before the first frame update
    void Start()
    {
        // Cleared in every base's Start, so a level-window flag cannot carry into a new scene.
        showLevelWindow = false;
        // A base never damaged starts at full HP and saves it; a damaged one restores its saved HP
        // and removes itself if that is 0 or less. Bases sharing a name share these keys.
        if (PlayerPrefs.GetInt("IsBaseDamaged_" + this.gameObject.name) != 1)
        {
            curBaseHP = baseHP;
            PlayerPrefs.SetFloat("BaseHP_" + this.gameObject.name, curBaseHP);
        }
        else
        {
            curBaseHP = PlayerPrefs.GetFloat("BaseHP_" + this.gameObject.name);
            if (PlayerPrefs.GetFloat("BaseHP_" + this.gameObject.name) <= 0)
            {
                Destroy(this.gameObject);
            }
        }
        // The HP bar is scaled along x by the remaining fraction, so 4 of 10 HP gives 0.4.
        baseHPImage.transform.localScale = new Vector3(curBaseHP / baseHP, 1f, 1f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The curBaseHP > 0 test keeps further hits from counting once the base has reached zero.
        if ((other.gameObject.tag == "Bomb" || other.gameObject.tag == "Helicopter" || other.gameObject.tag == "Explosion") && curBaseHP > 0)
        {
            bombDamage = PlayerPrefs.GetFloat("BombSize");
            PlayerPrefs.SetInt("IsBaseDamaged_" + this.gameObject.name, 1);
            // With baseHP 10 and damage 3, HP goes 7, 4, 1 and then -2, which is clamped to 0 and
            // destroys the base on the fourth hit.
            curBaseHP = curBaseHP - bombDamage;
            PlayerPrefs.SetFloat("BaseHP_" + this.gameObject.name, curBaseHP);
            Debug.Log("Bomb - " + bombDamage + "  curBaseHP - " + curBaseHP);
            if (curBaseHP <= 0)
            {
                curBaseHP = 0f;
                explosionInst = Instantiate(explosionPref, this.gameObject.transform.position, Quaternion.identity, world.transform);
                // The explosion's scale is multiplied per axis by the base's scale, so larger
                // bases get larger explosions.
                explosionInst.transform.localScale = new Vector3(explosionInst.transform.localScale.x * this.gameObject.transform.localScale.x, explosionInst.transform.localScale.y * this.gameObject.transform.localScale.y, explosionInst.transform.localScale.z * this.gameObject.transform.localScale.z);
                textInst = Instantiate(textPref, this.gameObject.transform.position, Quaternion.identity, world.transform);
                PlayerPrefs.SetFloat("BaseHP_" + this.gameObject.name, 0);
                textInst.GetComponent<TextMesh>().text = "$" + price;
                CollectWindow.cashForLevel = CollectWindow.cashForLevel + price;
                PlayerPrefs.SetInt("BasesDestroyed", PlayerPrefs.GetInt("BasesDestroyed") + 1);
                LogBasesDestroyedEvent(this.gameObject.name, 1);
                LogBaseDestroyedEvent(this.gameObject.name, PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("Flights"));
                // Both unlock checks depend on "BasesDestroyed" having been incremented just
                // above.
                CheckNewSkinAvailable();
                Debug.Log("Skin Available? " + showNewSkinWindowSwitcher);
                CheckNewLevelAvailable();
                Destroy(this.gameObject);
            }
            else
            {
                baseHPImage.transform.localScale = new Vector3(curBaseHP / baseHP, 1f, 1f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once the falling base sinks below y = -1.11, it is snapped to that height at depth -2
        // and its Rigidbody2D is removed so physics stops moving it; the flag makes this happen
        // only once.
        if (!knowYPosition)
        {
            if (this.gameObject.transform.position.y < -1.11f)
            {
                this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, -1.11f, -2f);
                Destroy(this.gameObject.GetComponent<Rigidbody2D>());
                knowYPosition = true;
            }
        }
    }
    /// <summary>
    /// Looks for a skin whose nonzero basesToDestroy equals the destroyed count exactly and stores
    /// its index in "SkinToGive" for Buttons.EquipNewSkin. The break keeps the flag true on a
    /// match, and each miss resets it, so it ends false when nothing matches; with no buttons it is
    /// left unchanged.
    /// </summary>
    public void CheckNewSkinAvailable()
    {
        for (int i = 0; i < skins.GetComponent<SkinController>().buttons.Length; i++)
        {
            Debug.Log("Skin id = " + i + ", BasesToDestroy = " + skins.GetComponent<SkinController>().buttons[i].GetComponent<SkinUnlocker>().basesToDestroy + ", BasesDestroyedInt = " + PlayerPrefs.GetInt("BasesDestroyed"));
            if (skins.GetComponent<SkinController>().buttons[i].GetComponent<SkinUnlocker>().basesToDestroy != 0)
            {
                if (skins.GetComponent<SkinController>().buttons[i].GetComponent<SkinUnlocker>().basesToDestroy == PlayerPrefs.GetInt("BasesDestroyed"))
                {
                    PlayerPrefs.SetInt("SkinToGive", i);
                    showNewSkinWindowSwitcher = true;
                    break;
                }
            }
            showNewSkinWindowSwitcher = false;
        }
    }
    /// <summary>
    /// Same exact-match pattern over the child levels' basesToUnlock, ignoring a count of 0;
    /// showLevelWindow ends true only when some level unlocks at this count.
    /// </summary>
    public void CheckNewLevelAvailable()
    {
        foreach (Transform child in levels.transform)
        {
            if (PlayerPrefs.GetInt("BasesDestroyed") == child.gameObject.GetComponent<LevelManager>().basesToUnlock && PlayerPrefs.GetInt("BasesDestroyed") != 0)
            {
                showLevelWindow = true;
                break;
            }
            showLevelWindow = false;
        }
    }

    public void LogBasesDestroyedEvent(string baseName, double valToSum)
    {
        var parameters = new Dictionary<string, object>();
        parameters["BaseName"] = baseName;
        FB.LogAppEvent("BasesDestroyed", (float)valToSum, parameters);
    }

    public void LogBaseDestroyedEvent(string baseName, int levelNumber, int flightNumber)
    {
        var parameters = new Dictionary<string, object>();
        parameters["baseName"] = baseName;
        parameters["levelNumber"] = levelNumber;
        parameters["flightNumber"] = flightNumber;
        // This event passes no value to sum, and its parameter keys are lower camel case, unlike
        // those of "BasesDestroyed".
        FB.LogAppEvent("BaseDestroyed", null, parameters);
    }
}
