/*
 * Runs one enemy: once the helicopter is within 13 units it walks left and, if flying, bobs up and
 * down. Hits take the saved BombSize value off its HP and shrink the HP bar. At zero HP it leaves
 * an explosion and a price label, adds its price to CollectWindow.cashForLevel and removes itself.
 * EnemySetSpawner fills in its world and helicopter references.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBehavior : MonoBehaviour
{
    public float startHP;

    public int price;

    public bool flying;

    public GameObject explosionPref;

    public GameObject world;

    public GameObject textPref;

    public GameObject helicopter;

    public GameObject enemyHPImage;

    public GameObject enemyHPbar;

    GameObject explosionInst;

    GameObject textInst;

    float bombDamage, curHP;

    Camera cam;

    float randomSpeed;
    float randomDistance;

    bool enemyEnabled;

    bool knowYPosition;

    bool flyUp;

    /// <summary>
    /// Enemies with a FlyEnemy component or the flying flag lose their Rigidbody2D so gravity no
    /// longer pulls them; flying ones also start with the collider off until Update turns it on.
    /// </summary>
    void Start()
    {
        cam = gameObject.GetComponent<Camera>();

        enemyHPbar.SetActive(false);

        curHP = startHP;

        if (gameObject.GetComponent<FlyEnemy>() != null && gameObject.GetComponent<Rigidbody2D>() != null)
        {
            Destroy(gameObject.GetComponent<Rigidbody2D>());
        }

        if (flying)
        {
            Destroy(gameObject.GetComponent<Rigidbody2D>());

            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            // Each flying enemy gets its own step per frame and bob height, so a group does not
            // move in step.
            randomSpeed = Random.Range(0.01f, 0.08f);

            randomDistance = Random.Range(1f, 2.2f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The curHP > 0 check stops a second trigger in the same frame, before Destroy takes
        // effect at frame end, from paying the price twice.
        if ((other.gameObject.tag == "Bomb" || other.gameObject.tag == "Helicopter" || other.gameObject.tag == "Explosion") && curHP > 0)
        {
            bombDamage = PlayerPrefs.GetFloat("BombSize");

            // Example: startHP 10 and BombSize 4 leave 6, so the bar scales to 0.6; a third hit
            // reaches -2, is clamped to 0 and kills.
            curHP = curHP - bombDamage;

            if (curHP > 0)
            {
                enemyHPbar.SetActive(true);

                enemyHPImage.transform.localScale = new Vector3(curHP / startHP, 1, 1);
            }
            else
            {
                curHP = 0;

                enemyHPImage.transform.localScale = new Vector3(curHP / startHP, 1, 1);

                explosionInst = Instantiate(explosionPref, gameObject.transform.position, Quaternion.identity, world.transform);

                // The explosion's scale is multiplied axis by axis by the enemy's, so bigger
                // enemies blow up bigger.
                explosionInst.transform.localScale = new Vector3(explosionInst.transform.localScale.x * gameObject.transform.localScale.x, explosionInst.transform.localScale.y * gameObject.transform.localScale.y, explosionInst.transform.localScale.z * gameObject.transform.localScale.z);

                textInst = Instantiate(textPref, gameObject.transform.position, Quaternion.identity, world.transform);

                textInst.GetComponent<TextMesh>().text = "$" + price.ToString();

                CollectWindow.cashForLevel = CollectWindow.cashForLevel + price;

                Destroy(gameObject);
            }
        }

        if (other.gameObject.tag == "Destroyer")
        {
            Destroy(gameObject);
        }

        // The first ground contact drops the Rigidbody2D and collider so the enemy stays at that
        // height; knowYPosition keeps this to one time.
        if (other.gameObject.tag == "Land" && !knowYPosition)
        {
            Destroy(gameObject.GetComponent<Rigidbody2D>());

            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            knowYPosition = true;
        }

        if (other.gameObject.tag == "EnemyEnabler")
        {
            enemyEnabled = true;
        }
    }

    private void Update()
    {
        // A destroyed helicopter compares equal to null, so enemies stop moving once it is gone.
        if (helicopter != null)
        {
            if (gameObject.transform.position.x < helicopter.transform.position.x + 13f && !GameArrangement.gameOver)
            {
                // Turns back on the collider switched off in Start or on landing, so enemies only
                // take hits once near the helicopter.
                gameObject.GetComponent<BoxCollider2D>().enabled = true;

                gameObject.transform.position -= new Vector3(0.02f, 0f, 0f);

                // Rises by randomSpeed until local y reaches randomDistance, where flyUp turns
                // true and it sinks to -randomDistance before flipping back; with 0.05 and 1.5 the
                // first climb takes 30 frames and each descent 60.
                if (flying == true)
                {
                    if (!flyUp)
                    {
                        if (gameObject.transform.localPosition.y < randomDistance)
                        {
                            gameObject.transform.localPosition += new Vector3(0f, randomSpeed, 0f);
                        }
                        else
                        {
                            flyUp = true;
                        }
                    }

                    if (flyUp)
                    {
                        if (gameObject.transform.localPosition.y > -randomDistance)
                        {
                            gameObject.transform.localPosition -= new Vector3(0f, randomSpeed, 0f);
                        }
                        else
                        {
                            flyUp = false;
                        }
                    }
                }

                return;
            }
        }

        // Enemies are not removed when the game ends, only once CollectWindow.isActive is also
        // set.
        if (GameArrangement.gameOver)
        {
            if (CollectWindow.isActive && gameObject.activeSelf)
            {
                Destroy(gameObject);
            }
        }
    }
}
