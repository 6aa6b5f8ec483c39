/*
 * Records the start positions of the helicopter and its map marker, and removes the map marker of
 * each base whose stored HP is 0 and that is flagged as damaged.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour
{
    public GameObject helicopter;
    public GameObject miniPlayer;
    public GameObject bar;
    public GameObject background;
    public GameObject gameArr;
    public GameObject[] bases;
    public GameObject[] miniBases;

    Vector3 helicopterStartPos;
    Vector3 miniPlayerStartPos;

    private void Start()
    {
        helicopterStartPos = helicopter.transform.position;
        miniPlayerStartPos = miniPlayer.transform.position;

        for(int i = 0; i < bases.Length; i++)
        {
            // A missing BaseHP key also reads 0, so the damage flag is what keeps untouched bases
            // on the map; bases and miniBases pair by index.
            if(PlayerPrefs.GetFloat("BaseHP_" + bases[i].name) == 0 && PlayerPrefs.GetInt("IsBaseDamaged_" + bases[i].name) == 1)
            {
                Destroy(miniBases[i]);
            }
        }
    }
}
