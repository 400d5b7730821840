using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a power-up in use for the time of its effect, then removes itself.
/// </summary>
public class SkillTag : MonoBehaviour
{
    public static List<SkillTag> SkillTags = new List<SkillTag>();
    public const float ShowTime = 10;
    public Ball.BallType ballType;
    public Text tagText;
    float time;

    void Awake()
    {
        SkillTags.Add(this);
    }

    void OnDestroy()
    {
        SkillTags.Remove(this);
    }

    public void Reset()
    {
        time = ShowTime;
        tagText.text = ballType.ToString();
    }

    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }
}
