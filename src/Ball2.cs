/*
 * Holds the ball for the shooter mode. Awake turns gravity off, records the ball as Instance and
 * picks a sprite from the theme index plus one. Create returns that Instance, and each hit deals
 * 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 弹幕游戏
/// </summary>
public class Ball2 : MonoBehaviour
{
    public static Ball2 Instance = null;
    public Rigidbody2D rb2D;
    public Image ballImage;
    void Awake()
    {
        Instance = this;
        rb2D = GetComponent<Rigidbody2D>();

        rb2D.gravityScale = 0;
        ballImage.overrideSprite = SpriteManager.Load("bbt/ball/BBT_Qiu" + (1 + GameControl2.Instance.ballThemeIndex));
    }

    public int DamageValue
    {
        get
        {
            return 1;
        }
    }
    
    public static Ball2 Create()
    {
        PrefabManager.New("Ball2");
        return Instance;
    }
}
