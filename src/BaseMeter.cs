/*
 * Shows progress toward the next enemy base. On enable it picks the first surviving base in the
 * list, labels it "Enemy Base n / total" and saves its name under "NextBase". Each frame it shows
 * how many whole metres the helicopter still has to fly along x to reach that base.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseMeter : MonoBehaviour
{
    public GameObject[] bases;
    public GameObject helicopter;
    public GameObject counter;
    public GameObject description;
    GameObject curBase;
    int basesCount;
    int curBaseIndex;

    void OnEnable()
    {
        basesCount = bases.Length;
        for (int i = 0; i < bases.Length; i++)
        {
            // A destroyed base compares equal to null under Unity's equality, so the first entry
            // that passes is the next base still standing; curBaseIndex is 1-based.
            if (bases[i] != null)
            {
                curBase = bases[i];
                curBaseIndex = i + 1;
                PlayerPrefs.SetString("NextBase", bases[i].name);
                break;
            }
        }
        description.GetComponent<Text>().text = "Enemy Base " + curBaseIndex.ToString() + " / " + basesCount.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (helicopter != null && counter != null && curBase != null)
        {
            // Both x values are truncated before subtracting, so a base at 12.7 and a helicopter
            // at 3.2 give 12 - 3 = 9, shown as "9m"; once the helicopter reaches or passes the
            // base, the label stays at "0m".
            if ((int)curBase.transform.position.x - (int)helicopter.transform.position.x > 0)
            {
                counter.GetComponent<Text>().text = ((int)curBase.transform.position.x - (int)helicopter.transform.position.x).ToString() + "m";
            }
            else
            {
                counter.GetComponent<Text>().text = "0m";
            }
        }
    }
}
