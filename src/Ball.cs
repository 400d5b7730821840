/*
 * Drives one bouncing ball. Once gravity is off, FixedUpdate steers its velocity toward a target
 * speed, and a stalled or jumping position fades the ball out and reports it to GameControl. The
 * ball type sets damage and speed, and Normal balls can enter a power state while
 * GameControl.powerTime lasts. GetRandomTypes builds an ordered list of item types from a shared
 * table that it shuffles in place.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Ball : MonoBehaviour
{
    public enum BallType
    {
        Normal,//普通小球，伤害1（接触Power技能道具期间伤害2）
        Missile,//分身，发射导弹
        BottomWall,//底部结界
        Expand,//每碰撞一个箱子，直径+0.2；伤害（1+elementCount*3）
        FloatBoard,//出现浮空板
        SlowZone,//出现缓速区
        Bomb,//爆炸，全屏30%伤害
        Flash,//速度加快，伤害10
        Enlarge,//耐荆板放大2倍
        Power,//10秒超级小球
        All = 10
    }
    public static Ball Instance = null;
    public const float NormalSpeed = 6;
    private float speed;
    public Rigidbody2D rb2D;
    public BallType ballType;
    public Tweener scaleTweener;

    /// <summary>
    /// 当球碰撞到箱子，重置终值
    /// </summary>
    public Vector3 scaleEnd = Vector3.one;
    Vector3 lastPosition;

    /// <summary>
    /// Holds sixteen entries: Enlarge and Power five each, FloatBoard and Missile two each, and
    /// BottomWall and SlowZone one each. GetRandomTypes reorders this array in place, so the order
    /// carries over from one call to the next.
    /// </summary>
    static BallType[] ballTypes = new BallType[] {
        BallType.Enlarge,
        BallType.Enlarge,
        BallType.Enlarge,
        BallType.Enlarge,
        BallType.Enlarge,
        BallType.Power,
        BallType.Power,
        BallType.Power,
        BallType.Power,
        BallType.Power,
        BallType.FloatBoard,
        BallType.FloatBoard,
        BallType.Missile,
        BallType.Missile,
        BallType.BottomWall,
        BallType.SlowZone,
    };
    /// <summary>
    /// 被弹起的次数，用于连击计数
    /// </summary>
    public int popCount = 0;
    public bool isPower = false;
    GameObject burningGO;
    void Awake()
    {
        Instance = this;
        rb2D = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Expand caps the pop count at 4, so after 6 pops it deals 4*3+1 = 13. Bomb deals 30% of the
    /// last box's hp plus one, so hp 50 gives 16. Item types deal 0.
    /// </summary>
    public int DamageValue
    {
        get
        {
            switch (ballType)
            {
                case BallType.Normal:
                    return isPower ? 2 : 1;
                case BallType.Expand:
                    return Mathf.Min(popCount, 4) * 3 + 1;
                case BallType.Bomb:
                    return (int)(GameControl.Instance.lastBox.hp * 0.3f) + 1;
                case BallType.Flash:
                    return 10;
                default:
                    return 0;
            }
        }
    }
    /// <summary>
    /// The isPower guard keeps a second burning effect from being attached, and only a Normal ball
    /// with positive powerTime changes.
    /// </summary>
    public void ToPower()
    {
        if (isPower)
        {
            return;
        }
        if (ballType == BallType.Normal)
        {
            if (GameControl.Instance.powerTime > 0)
            {
                isPower = true;
                GetComponent<Image>().color = new Color32(255, 255, 118, 255);
                burningGO = PrefabManager.New("burning");
                burningGO.transform.SetParent(transform, false);
                burningGO.transform.localPosition = Vector3.back;
            }
        }
    }
    public void EndPower()
    {
        if (!isPower)
        {
            return;
        }
        if (ballType == BallType.Normal)
        {
            isPower = false;
            GetComponent<Image>().color = Color.white;
            Destroy(burningGO);
        }
    }
    /// <summary>
    /// Lowers the target speed to 2.4. With k below 1 it also cuts the velocity at once to
    /// (magnitude - 2.4) * k, so 6 with k 0.5 gives 1.8.
    /// </summary>
    public void ToSlowSpeed(float k = 1)
    {
        speed = NormalSpeed * 0.4f;
        if (k < 1)
        {
            var npspd = rb2D.velocity.magnitude - speed;
            if (npspd > 0)
            {
                rb2D.velocity = rb2D.velocity.normalized * npspd * k;
            }
        }
    }
    /// <summary>
    /// Acts only while the target is below NormalSpeed, which includes the first call from Start
    /// when speed is still 0. Flash balls get 12.
    /// </summary>
    public void ToNormalSpeed(bool atonce = false)
    {
        if (speed < NormalSpeed)
        {
            switch (ballType)
            {
                case BallType.Flash:
                    speed = NormalSpeed * 2;
                    break;
                default:
                    speed = NormalSpeed;
                    break;
            }
            if (atonce)
            {
                rb2D.velocity = rb2D.velocity.normalized * speed;
            }
        }
    }
    /// <summary>
    /// 小球当前显示的大小
    /// </summary>
    public float scaleRatio { get { return GameControl.Instance.sceneScale.x * transform.localScale.x; } }
    /// <summary>
    /// 删除小球，通知GameControl
    /// </summary>
    public void FadeOut()
    {
        // The enabled check makes repeat calls do nothing, and disabling the component also stops
        // FixedUpdate during the fade.
        if (!enabled)
        {
            return;
        }
        enabled = false;
        rb2D.velocity = Vector2.zero;
        GetComponent<CircleCollider2D>().enabled = false;
        var cg = gameObject.AddComponent<CanvasGroup>();
        cg.DOFade(0, 2).OnComplete(() =>
        {
            GameControl.Instance.RemoveBall(this);
        });
    }
    //小球爆炸
    public void Boom()
    {
        var boomGO = PrefabManager.New("Boom");
        boomGO.transform.SetParent(GameControl.Instance.sceneContent, false);
        boomGO.transform.position = transform.position + Vector3.back;
        Destroy(boomGO, 1);
        SoundManager.Play(SoundManager.SoundType.bomb);
    }
    /// <summary>
    /// 获取随机掉落的道具类型，随机打乱基础掉落类型，当Enlarge道具值较低时，提升Enlarge道具的概率
    /// </summary>
    /// <returns></returns>
    public static BallType[] GetRandomTypes()
    {
        // Swaps element 0 with a random slot eight times, which is only a partial shuffle.
        for(var i = 0; i < ballTypes.Length / 2; i++)
        {
            var j = UnityEngine.Random.Range(0, ballTypes.Length);
            var temp = ballTypes[0];
            ballTypes[0] = ballTypes[j];
            ballTypes[j] = temp;
        }
        var found = new List<BallType>();
        // Enlarge goes first half the time, or always when the board's displayed scale is below
        // 0.5.
        if(UnityEngine.Random.Range(0, 2) < 1 || Board.Instance.scaleRatio < 0.5f)
        {
            found.Add(BallType.Enlarge);
        }
        for(var i = 0; i < ballTypes.Length; i++)
        {
            // Find returns the default, Normal, when the type is absent, and the table holds no
            // Normal, so each type is kept once in first-seen order, six types in all.
            if(found.Find((item)=> { return item == ballTypes[i]; }) == 0)
            {
                found.Add(ballTypes[i]);
            }
        }
        // At board scaleRatio 1.2, Enlarge moves to the end with chance 1 - 0.3 = 70%, and from
        // 1.5 upward it always moves.
        if (Board.Instance.scaleRatio > 1 && found[0] == BallType.Enlarge && UnityEngine.Random.value > (1.5f - Board.Instance.scaleRatio))
        {
            found.Add(found[0]);
            found.RemoveAt(0);
        }

        return found.ToArray();
    }

    // Use this for initialization
    void Start()
    {
        lastPosition = transform.position;
        ToNormalSpeed();
    }
    /// <summary>
    /// 碰到耐荆板上升时，水平线矫正功能
    /// </summary>
    public void RandomPop()
    {
        // Gives an upward boost of 0 to 3 plus a vector of length 1 to 1.5, tilted up to 60
        // degrees either side of vertical.
        rb2D.velocity = Vector3.up * UnityEngine.Random.Range(0f, 3f) + Quaternion.Euler(0, 0, UnityEngine.Random.Range(-60, 60)) * Vector2.up * UnityEngine.Random.Range(1f, 1.5f);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        rb2D.gravityScale = 0;
        //垂直反弹水平矫正
        if (Mathf.Abs(Vector2.Angle(rb2D.velocity, (Vector2.up)) - 90) < 15)
        {
            // Directions between 75 and 105 degrees from up count as near-horizontal and get 10
            // added upward.
            rb2D.velocity += (Vector2.up * 10);
        }
        // After more than seven pops, a purely vertical ball is pushed 2 units left or right at
        // random.
        if (popCount > 7)
        {
            if (rb2D.velocity.x == 0)
            {
                rb2D.velocity += Vector2.left * (UnityEngine.Random.Range(0, 2) * 2 - 1) * 2;
            }
        }
    }
    void FixedUpdate()
    {
        if (rb2D.gravityScale == 0)
        {
            // Eases 10% of the way toward the target speed each step and keeps the direction.
            rb2D.velocity = Vector2.Lerp(rb2D.velocity, rb2D.velocity.normalized * speed, 0.1f);
            if (isPower)
            {
                if (GameControl.Instance.powerTime <= 0)
                {
                    EndPower();
                }
            }
            float deltaPosition = (transform.position - lastPosition).magnitude;
            // Moving under 0.001 units, or 5 or more, in one step counts as a stall or a jump.
            if (deltaPosition > 0.001 && deltaPosition < 5)
            {
                lastPosition = transform.position;
            }
            else
            {
                Debug.Log("deltaPosition.magnitude = " + deltaPosition);
                FadeOut();
            }
        }
    }

    public static Ball Create(BallType bt)
    {
        // Instantiating runs the new ball's Awake at once, so Instance already refers to it. The
        // prefab name is Ball plus the type name, for example BallFlash.
        PrefabManager.New("Ball" + (bt));
        return Instance;
    }
}
