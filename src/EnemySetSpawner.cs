/*
 * Spawns enemy sets ahead of the object it sits on, which it also hands to each enemy as the
 * helicopter. Start picks the pack of the first base still alive, places one set at firstXoffset
 * and moves spawnTrigger past it. Each later contact with an EnemySpawner-tagged collider spawns
 * another set at spawnXoffset, avoiding the previous index, and pushes the trigger on again.
 */
using UnityEngine;

public class EnemySetSpawner : MonoBehaviour
{
    public GameObject[] bases;

    public GameObject[] sets;

    public GameObject[] curSetsList;

    public GameObject world;

    public GameObject spawnTrigger;

    GameObject setInst;

    int setsPackID;

    int spawnRandom, doubleSpawnCheck;

    public int spawnDistanse, spawnXoffset, firstXoffset;

    public float startTriggerPosX;

    float triggerPosX;

    float lastEnemyPosX;

    void Start()
    {
        setsPackID = 0;

        triggerPosX = startTriggerPosX;

        for (int i = 0; i < curSetsList.Length; i++)
        {
            curSetsList[i] = null;
        }

        // Counts leading bases that are missing or have saved BaseHP at or below 0; a destroyed
        // first base and a living second give pack 1. With every base gone the index equals
        // bases.Length, so sets needs one more entry than bases.
        foreach (GameObject b in bases)
        {
            if (b == null || PlayerPrefs.GetFloat("BaseHP_" + b.name) <= 0)
            {
                setsPackID++;
            }
            else
            {
                Debug.Log("SetsPackID " + setsPackID);

                break;
            }
        }

        if (sets[setsPackID].GetComponent<EnemySpawner>().setsAvailable != null)
        {
            curSetsList = sets[setsPackID].GetComponent<EnemySpawner>().setsAvailable;
        }

        spawnRandom = Random.Range(0, curSetsList.Length);

        // The opening set must not start with a flying enemy; the loop only ends if the list holds
        // a set whose first EnemyBehavior is not flying.
        while (curSetsList[spawnRandom].GetComponentInChildren<EnemyBehavior>().flying)
        {
            spawnRandom = Random.Range(0, curSetsList.Length);
        }


        // Instantiating under this object makes the offset relative to it; reparenting keeps the
        // world position, and z and rotation are then reset so the set takes none of this object's
        // depth or tilt.
        setInst = Instantiate(curSetsList[spawnRandom], gameObject.transform);

        setInst.transform.localPosition = new Vector3(firstXoffset, 0, 0);

        setInst.transform.parent = sets[setsPackID].transform;

        setInst.transform.localPosition = new Vector3(setInst.transform.localPosition.x, setInst.transform.localPosition.y, 0);

        setInst.transform.eulerAngles = Vector3.zero;

        foreach (Transform child in setInst.transform)
        {
            child.GetComponent<EnemyBehavior>().world = world;
            child.GetComponent<EnemyBehavior>().helicopter = gameObject;

            // After the loop lastEnemyPosX holds the last child's local x, and the last child also
            // decides the set's height: y 0 for a FlyEnemy, otherwise a random -3.1 to -2.35.
            lastEnemyPosX = child.transform.localPosition.x;

            if (child.gameObject.GetComponent<FlyEnemy>() != null)
            {
                setInst.transform.position = new Vector3(setInst.transform.position.x, 0, setInst.transform.position.z);
            }
            else
            {
                setInst.transform.position = new Vector3(setInst.transform.position.x, Random.Range(-3.1f, -2.35f), setInst.transform.position.z);
            }
        }

        // Example: trigger at 20, spawnDistanse 10 and last child at 4 put the next trigger at 34.
        triggerPosX = triggerPosX + spawnDistanse + lastEnemyPosX;

        spawnTrigger.transform.localPosition = new Vector3(triggerPosX, 0, 0);

        doubleSpawnCheck = spawnRandom;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "EnemySpawner")
        {
            // Repeats a reroll until the set differs from the previous one; a single-entry list
            // repeats its one set.
            do
            {
                spawnRandom = Random.Range(0, curSetsList.Length);
            }
            while (doubleSpawnCheck == spawnRandom && curSetsList.Length > 1);

            doubleSpawnCheck = spawnRandom;

            setInst = Instantiate(curSetsList[spawnRandom], gameObject.transform);

            setInst.transform.localPosition = new Vector3(spawnXoffset, 0, 0);

            setInst.transform.parent = sets[setsPackID].transform;

            setInst.transform.localPosition = new Vector3(setInst.transform.localPosition.x, setInst.transform.localPosition.y, 0);

            setInst.transform.eulerAngles = Vector3.zero;

            foreach (Transform child in setInst.transform)
            {
                child.GetComponent<EnemyBehavior>().world = world;
                child.GetComponent<EnemyBehavior>().helicopter = gameObject;

                lastEnemyPosX = child.transform.localPosition.x;

                if (child.gameObject.GetComponent<FlyEnemy>() != null)
                {
                    setInst.transform.position = new Vector3(setInst.transform.position.x, 0, setInst.transform.position.z);
                }
                else
                {
                    setInst.transform.position = new Vector3(setInst.transform.position.x, Random.Range(-3.1f, -2.35f), setInst.transform.position.z);
                }
            }

            triggerPosX = triggerPosX + spawnDistanse + lastEnemyPosX;

            spawnTrigger.transform.localPosition = new Vector3(triggerPosX, 0, 0);

            // A set landing within 5 units in x of the current pack's base, such as base at 100
            // and set at 97, is removed, though the trigger has already moved past that stretch.
            if (setsPackID < bases.Length && bases[setsPackID] != null)
            {
                if (bases[setsPackID].transform.position.x <= setInst.transform.position.x + 5f && bases[setsPackID].transform.position.x >= setInst.transform.position.x - 5f)
                {
                    Destroy(setInst);
                }
            }
        }
    }
}
