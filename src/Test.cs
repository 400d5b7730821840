using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    private Image image;
    private float time;

    // Start is called before the first frame update
    private void Start()
    {
        image = GetComponent<Image>();
    }

    private void FixedUpdate()
    {
        // Decreases 0.2 per second of game time, e.g. 0.004 per 0.02 s step.
        time -= Time.fixedDeltaTime*0.2f;
        image.color = GameData.GradientColor(time, 0, 0.5f);
    }
}
