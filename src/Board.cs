/*
 * Runs the paddle. Top and bottom trigger callbacks read the ball from
 * ColliderMessage.TriggerCollision2D, count a pop, update the ball's scale and apply its type,
 * mostly by removing item balls and starting an effect. While missile time remains, FixedUpdate
 * fires bullet volleys every half second.
 */
using DG.Tweening;
using UnityEngine;

public class Board : MonoBehaviour
{
    public static Board Instance;
    public Rigidbody2D rb2D;
    /// <summary>
    /// Holds the seconds of missile fire left; each volley spends 0.5.
    /// </summary>
    float missileTime = 0;
    float shotCD = 0;
    public Tweener scaleTweener;
    void Awake()
    {
        Instance = this;
        rb2D = GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (missileTime > 0)
        {
            shotCD -= Time.fixedDeltaTime;
            if (shotCD <= 0)
            {
                // Adding to shotCD rather than setting it keeps leftover time, so volleys stay 0.5
                // s apart on average.
                shotCD += 0.5f;
                missileTime -= 0.5f;
                // Fires one to four bullets: passBoxCount 25 gives 2, plus 1 is 3.
                int n = Mathf.Min(3, GameControl.Instance.passBoxCount / 10) + 1;
                var scale = n;
                for (; n > 0; n--)
                {
                    var go = PrefabManager.New("bullet");
                    go.transform.SetParent(GameControl.Instance.transform, false);
                    // Spaces the bullets 0.5 apart and centres them one unit above the board. For
                    // 3 bullets the x offsets are -0.5, 0 and 0.5.
                    go.transform.position = transform.position + Vector3.up + Vector3.right * 0.5f * (scale + 1f) / 2f + Vector3.left * 0.5f * n;
                }
            }
        }
    }
    public void OnTopCollisionEnter()
    {
        var ball = ColliderMessage.TriggerCollision2D.gameObject.GetComponent<Ball>();
        if (ball != null)
        {
            ball.rb2D.gravityScale = 0;
            // Adds sideways speed of 5 times the ball's distance from the board centre, so 0.4 to
            // the right adds 2.
            ball.rb2D.velocity += new Vector2((ball.transform.position - transform.position).x * 5, 0);
            GameControl.Instance.CheckBallScale(ball);
            CheckBallType(ball);
        }
    }
    public void OnBottomCollisionEnter()
    {
        var ball = ColliderMessage.TriggerCollision2D.gameObject.GetComponent<Ball>();
        if (ball != null)
        {
            GameControl.Instance.CheckBallScale(ball);
            CheckBallType(ball);
        }
    }
    public void GetMissile()
    {
        // Replaces any remaining time; passBoxCount 2 gives 20 s, or 40 volleys.
        missileTime = 10 + 5 * GameControl.Instance.passBoxCount;
    }
    public void GetEnlarge()
    {
        // Doubles the scale and adds 0.5 of displayed size, so local 1 at sceneScale 0.5 ends at
        // 3.
        scaleTweener = transform.DOScale(transform.localScale * 2 + Vector3.one * 0.5f / GameControl.Instance.sceneScale.x, 0.9f);
    }
    void CheckBallType(Ball ball)
    {
        // Counts every hit, item balls included; Ball uses the count for Expand damage and its
        // vertical-bounce push.
        ball.popCount++;
        switch (ball.ballType)
        {
            case Ball.BallType.Normal:
                {
                    GameControl.Instance.CheckBallScale(ball);
                    if (GameControl.Instance.powerTime > 0)
                    {
                        ball.ToPower();
                    }
                }
                break;
            case Ball.BallType.Missile:
                GameControl.Instance.RemoveBall(ball);
                GetMissile();
                break;
            case Ball.BallType.BottomWall:
                GameControl.Instance.RemoveBall(ball);
                GameControl.Instance.AddBottomWall(true);
                break;
            case Ball.BallType.Expand:
                {
                    // Killing the old tween keeps two scale tweens from competing. The displayed
                    // size grows by 0.5 up to a cap of 2.5, so sceneScale 0.8 and local 1 give 1.3
                    // displayed, or local 1.625.
                    if (ball.scaleTweener != null)
                    {
                        ball.scaleTweener.Kill();
                    }
                    ball.scaleEnd = Vector3.one * Mathf.Min(2.5f, ball.transform.localScale.x * GameControl.Instance.sceneScale.x + 0.5f) / GameControl.Instance.sceneScale.x;
                    ball.scaleTweener = ball.transform.DOScale(ball.scaleEnd, 0.9f);
                }
                break;
            case Ball.BallType.FloatBoard:
                GameControl.Instance.RemoveBall(ball);
                GameControl.Instance.AddFloatBoard();
                break;
            case Ball.BallType.SlowZone:
                GameControl.Instance.RemoveBall(ball);
                GameControl.Instance.AddSlowZone();
                break;
            case Ball.BallType.Enlarge:
                GameControl.Instance.RemoveBall(ball);
                GetEnlarge();
                break;
            case Ball.BallType.Power:
                GameControl.Instance.RemoveBall(ball);
                GameControl.Instance.AddPower();
                break;
            default:
                break;
        }
        // Shows a tag for every type, Normal included.
        GameView.Instance.AddSkillTag(ball.ballType);
    }
    /// <summary>
    /// Gives the board's displayed width, which Ball.GetRandomTypes compares with 0.5 and 1.
    /// </summary>
    public float scaleRatio { get { return GameControl.Instance.sceneScale.x * transform.localScale.x; } }
}
