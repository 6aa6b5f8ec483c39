/*
 * Lays out a row of cloud instances under this object, from cloudStart's x toward cloudStop's x,
 * spaced cloudsDistance apart at height 5 and depth -3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CloudsGenerator : MonoBehaviour
{
    public GameObject cloud;
    public GameObject cloudStart;
    public GameObject cloudStop;
    GameObject cloudInst;
    private float cloudStartX;
    public float cloudsDistance;

    // Start is called before the first frame update
    void Start()
    {
        cloudStartX = cloudStart.transform.position.x;
        // The do-while always places at least one cloud: start 0, stop 10 and distance 4 give
        // clouds at 0, 4 and 8. cloudsDistance must be positive or the loop never ends.
        do
        {
            cloudInst = Instantiate(cloud, this.gameObject.transform);
            cloudInst.transform.position = new Vector3(cloudStartX, 5.0f, -3.0f);
            cloudStartX += cloudsDistance;
        } while (cloudStartX < cloudStop.transform.position.x);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
