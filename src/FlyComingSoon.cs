/*
 * Floats a UI text up 1.5 units per frame while alpha falls 0.02 per frame, removing it below 0.2;
 * full alpha lasts 41 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyComingSoon : MonoBehaviour
{
    private void Update()
    {
        gameObject.transform.position = gameObject.transform.position + new Vector3(0, 1.5f, 0);

        Text text = gameObject.GetComponent<Text>();

        text.color = text.color - new Color(0, 0, 0, 0.02f);

        if (gameObject.GetComponent<Text>().color.a < 0.2f)
        {
            Destroy(gameObject);
        }
    }
}
