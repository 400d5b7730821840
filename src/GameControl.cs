/*
 * Runs one game session: each physics tick it turns horizontal mouse or touch drags into the
 * paddle's position, counts down timed power-ups, and ends or pauses play once no ball is left and
 * no box is exploding. Balls are tracked only through ballCount, which AddBall raises and
 * RemoveBall lowers, so each ball removal must go through RemoveBall. When a box breaks, NextBox
 * adds a new box twice the old one's size and shrinks sceneContent by half. Once more than six
 * boxes are queued, ClearBox destroys the oldest box and halves every child while doubling the
 * container, which keeps each child's size and place on screen while stopping the scale values
 * from growing without limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach the controller through it from Start onward.
    /// </summary>
    public static GameControl Instance = null;
    public Board board;
    public GameObject bottomWall;
    public GameObject slowZone;
    public Transform sceneContent;
    //舞台放大倍率
    public Vector3 sceneScale = Vector3.one;
    //ball数量
    public int ballCount;
    //箱子队列，当队列超过6个时，执行ClearBox
    Queue<Box> boxQueue = new Queue<Box>();
    //箱子通过数量
    public Text passCountText;
    /// <summary>
    /// Captured in Start, and used every tick to hold the paddle at a fixed height.
    /// </summary>
    public float boardStartY;
    /// <summary>
    /// onTouch is true while the button stays held, and startMouseX and startBoardX are the anchor
    /// points that the drag offset is measured from.
    /// </summary>
    bool onTouch;
    float startMouseX;
    float startBoardX;
    //游戏计时
    float gameTime;

    /// <summary>
    /// Counts the revives granted, and any nonzero value makes the next loss final.
    /// </summary>
    int reliveCount;

    //分数
    public static int Score;
    //最新的箱子
    public Box lastBox;
    //通过的箱子数
    public int passBoxCount;
    //慢速区时间
    public float slowZoneTime;
    //力量时间
    public float powerTime;
    //广告球的类型，可以是Ball.Normal
    public static Ball.BallType AdBallType = Ball.BallType.Normal;

    /// <summary>
    /// Holds the balls currently inside the slow zone, so their speed can be restored when the
    /// timer runs out while they are still inside.
    /// </summary>
    List<Ball> SlowZoneBalls = new List<Ball>();

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Debug.Log("board = " + board.transform.position);
        boardStartY = board.transform.position.y;
        AddBox();

        // The first ball spawns at the world origin without a pop, next to the first box, which
        // has 1 HP.
        AddBall(Vector3.zero, Ball.BallType.Normal, false);
    }
    void Update()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:

                // This check runs every frame, so holding two or more fingers down adds a ball
                // above the paddle on every frame.
                if (Input.touchCount > 1)
                {
                    this.AddBall(this.board.transform.position + Vector3.up, Ball.BallType.Normal, true);
                }

                break;

            default:
                break;
        }
    }
    private void FixedUpdate()
    {
        // Only advances while the component is enabled, and feeds the revive decision below.
        gameTime += Time.fixedDeltaTime;

        #region 挡板操作
        float xGap = 0;
        if (Input.GetMouseButton(0))
        {
            if (onTouch)
            {
                // The offset is the drag as a fraction of screen width, times 720·ScaleX·1.1: with
                // ScaleX 1, a drag across half the screen gives 720·0.5·1.1 = 396.
                xGap = 720 * MyCanvas.Main.ScaleX * (Input.mousePosition.x / Screen.width -
                        startMouseX / Screen.width) * 1.1f;

                // Clamps the paddle to ±360·ScaleX by moving the anchor rather than xGap, so
                // reversing the drag moves the paddle at once. With startBoardX 0 and xGap −396,
                // the anchor becomes 36, and 36 − 396 = −360.
                if (startBoardX + xGap < -360 * MyCanvas.Main.ScaleX)
                {
                    startBoardX = -360 * MyCanvas.Main.ScaleX - xGap;
                    xGap = -360 * MyCanvas.Main.ScaleX - startBoardX;
                }
                else if (startBoardX + xGap > 360 * MyCanvas.Main.ScaleX)
                {
                    startBoardX = 360 * MyCanvas.Main.ScaleX - xGap;
                    xGap = 360 * MyCanvas.Main.ScaleX - startBoardX;
                }
            }
            else
            {
                // On the first held tick only the anchors are recorded, and xGap stays 0, so the
                // paddle does not jump.
                onTouch = true;
                startMouseX = Input.mousePosition.x;
                startBoardX = board.transform.position.x;
            }
        }
        else
        {
            onTouch = false;
            // While released, the anchor follows the paddle, so the next drag starts from where it
            // is.
            startBoardX = board.transform.position.x;
        }

        board.rb2D.position = new Vector3(startBoardX + xGap, boardStartY, 0);

        #endregion

        // When the timer crosses zero, the zone is hidden and the balls still inside it are put
        // back to normal speed. Clearing the list stops them being restored twice.
        if (slowZoneTime > 0)
        {
            slowZoneTime -= Time.fixedDeltaTime;
            if (slowZoneTime <= 0)
            {
                slowZone.SetActive(false);
                foreach (Ball ball in SlowZoneBalls)
                {
                    ball.ToNormalSpeed(false);
                }
                SlowZoneBalls.Clear();
            }
        }

        if (powerTime > 0)
        {
            powerTime -= Time.fixedDeltaTime;
        }

        if (IsOver)
        {
            // Play ends for good if a revive was already used, or if the newest box has more than
            // 5 HP with under 120 s played. Otherwise the revive view opens, so the opening box (1
            // HP) always gets a revive offer.
            if (reliveCount > 0 || (lastBox.hp > 5 && gameTime < 120f))
            {
                GameOver();
            }
            else
            {
                GamePause();
                View<GameReliveView>.GetInstance();
            }
        }
    }

    public void GameOver()
    {
        // Disabling the component stops FixedUpdate, so this end check can't fire again.
        enabled = false;
        // The score is the number of boxes broken, and it also raises the stored best score.
        Score = passBoxCount;
        if (Score > GameData.MaxScore)
        {
            GameData.MaxScore = Score;
        }

        ViewTransition.Fade(()=>
        {
            MyCanvas.Main.IntoView(View<GameSettlementView>.Info);
        });
        SoundManager.Play(SoundManager.SoundType.gameOver, 1);
    }

    public void GamePause()
    {
        // Freezes play by disabling the component, while the revive view waits for GameContinue.
        enabled = false;
        SoundManager.Play(SoundManager.SoundType.gameOver, 1);
    }

    public void GameContinue()
    {
        reliveCount++;
        enabled = true;
        // The coroutine runs its first AddBall before StartCoroutine returns, so ballCount is
        // already 1 before the next tick checks IsOver. The remaining four balls follow 0.1 s
        // apart.
        StartCoroutine(relive());
    }
    IEnumerator relive()
    {
        for (int i = 0; i < 5; i++)
        {
            AddBall(Vector3.zero, Ball.BallType.Normal, true);
            yield return new WaitForSeconds(0.1f);
        }
        
    }

    /// <summary>
    /// Being over needs both zero balls and no box mid-explosion, so a breaking box never ends the
    /// game.
    /// </summary>
    public bool IsOver { get { return !Box.Booming && ballCount < 1; } }

    //移除球
    public void OnOutTrigger()
    {
        //跌落的球
        if (ColliderMessage.TriggerCollider2D.gameObject.GetComponent<Rigidbody2D>() != null)
        {
            Debug.Log(ColliderMessage.TriggerCollider2D.gameObject.name + " is out!");
            // Balls go through RemoveBall to keep the counter right, and any other rigidbody
            // object is simply destroyed.
            Ball ball = ColliderMessage.TriggerCollider2D.gameObject.GetComponent<Ball>();
            if (ball != null)
            {
                RemoveBall(ball);
            }
            else
            {
                Destroy(ColliderMessage.TriggerCollider2D.gameObject);
            }
        }
    }

    public void OnBottomTrigger()
    {
        //跌落的球
        Ball ball = ColliderMessage.TriggerCollider2D.gameObject.GetComponent<Ball>();
        // Objects that are not balls are ignored here.
        if (ball != null)
        {
            RemoveBall(ball);
        }
    }

    void CheckBallType(Ball ball)
    {
        switch (ball.ballType)
        {
            case Ball.BallType.Normal:
                break;
            case Ball.BallType.Missile:
                GameControl.Instance.RemoveBall(ball);
                break;
            default:
                break;
        }
    }

    public void CheckBallScale(Ball ball)
    {
        // scaleP is the ball's apparent scale under the container. If it isn't 1, the ball tweens
        // to the local scale that makes it 1: with sceneScale 0.5 and local 1, scaleP is 0.5, so
        // the target is 2, and 0.5·2 = 1.
        Vector3 scaleP = new Vector3(sceneScale.x * ball.transform.localScale.x, sceneScale.y * ball.transform.localScale.y, sceneScale.z * ball.transform.localScale.z);
        if (scaleP != Vector3.one)
        {
            Vector3 scaleC = new Vector3(1 / scaleP.x, 1 / scaleP.y, 1 / scaleP.z);
            scaleC = new Vector3(scaleC.x * ball.transform.localScale.x, scaleC.y * ball.transform.localScale.y, scaleC.z * ball.transform.localScale.z);

            if (ball.scaleTweener != null)
            {
                // Stops any earlier scale tween so that two tweens don't fight over the ball.
                ball.scaleTweener.Kill(false);
            }

            ball.scaleTweener = ball.transform.DOScale(scaleC, 0.9f);
        }
    }

    #region ball及其游戏运行中的舞台细节
    //移除ball
    public void RemoveBall(Ball ball)
    {
        Destroy(ball.gameObject);
        ballCount--;
    }

    //增加球
    public void AddBall(Vector3 pos, Ball.BallType bt, bool pop = true)
    {
        ballCount++;
        Ball ball = Ball.Create(bt);
        ball.transform.SetParent(sceneContent, false);
        // Uses the inverse of the container scale so the ball appears at unit size: a sceneScale
        // of 0.25 gives a local scale of 4.
        ball.transform.localScale = new Vector3(1 / sceneScale.x, 1 / sceneScale.y, 1 / sceneScale.z);
        ball.transform.position = pos;

        if (pop)
        {
            ball.RandomPop();
        }
    }

    #region 箱子
    //添加箱子，内部箱子数量不多于6
    public void AddBox()
    {
        Box box = PrefabManager.New("box").GetComponent<Box>();
        box.transform.SetParent(sceneContent, false);
        box.transform.SetAsFirstSibling();
        if (lastBox != null)
        {
            // Each box is twice the previous one's scale and sits 850·previous scale above it.
            box.transform.localScale = lastBox.transform.localScale * 2f;
            box.transform.localPosition = new Vector3(0, lastBox.transform.localPosition.y + 850f * lastBox.transform.localScale.y, 0);
            // HP grows with boxes passed: NextBox calls this before its increment, so the second
            // box gets 15 and the third 30.
            box.SetHP(15 * (passBoxCount + 1));
        }
        else
        {
            box.transform.localScale = Vector3.one;
            box.transform.localPosition = new Vector3(0, 280f, 0);
            box.SetHP(1);
        }

        lastBox = box;
        boxQueue.Enqueue(box);

        // Past six boxes, the oldest is removed and the scene is rescaled.
        if (boxQueue.Count > 6)
        {
            ClearBox();
        }
    }

    //清除最底下的box,清除超界的ball
    public void ClearBox()
    {
        Destroy(boxQueue.Dequeue().gameObject);

        for (int i = 0; i < sceneContent.childCount; i++)
        {
            Ball ball = sceneContent.GetChild(i).GetComponent<Ball>();

            if (ball != null)
            {
                // Balls whose scaleRatio is under 0.3 fade out and skip the rescale.
                if (ball.scaleRatio < 0.3f)
                {
                    ball.FadeOut();
                    continue;
                }
                else
                {
                    if(ball.scaleTweener != null)
                    {
                        // Running scale tweens are killed so they can't overwrite the halved scale
                        // below.
                        ball.scaleTweener.Kill(false);
                    }
                }
            }

            Board b = sceneContent.GetChild(i).GetComponent<Board>();
            if (b != null)
            {
                if (b.scaleTweener != null)
                {
                    b.scaleTweener.Kill(false);
                }
            }

            // Halving every child while the container doubles leaves world size and position
            // unchanged. Destroy is deferred, so the dequeued box is still a child and gets halved
            // too.
            sceneContent.GetChild(i).localScale *= 0.5f;
            sceneContent.GetChild(i).localPosition *= 0.5f;
        }

        // sceneScale is doubled to keep it in step with the container's real scale.
        sceneContent.localScale = sceneScale = sceneScale * 2f;
    }

    //箱子被打爆的剧情
    public void NextBox(Box lb)
    {
        // Set before the balls can run out, so IsOver stays false during the transition.
        Box.Booming = true;
        AddBottomWall(false);
        AddBox();

        sceneScale *= 0.5f;
        // Over 0.9 s the content shrinks to the halved scale and drops 285·0.5^passBoxCount (285,
        // then 142.5, and so on), and the old box explodes when this finishes. The drop uses the
        // count from before the increment below.
        DOTween.Sequence().Append(
         sceneContent.DOLocalMoveY(sceneContent.localPosition.y - (285f * Mathf.Pow(0.5f, passBoxCount)), 0.9f))
        .Join(
         sceneContent.DOScale(sceneScale, 0.9f))
        .OnComplete(() => { lb.Boom(); });
        passBoxCount++;

        passCountText.text = string.Empty + passBoxCount;
    }

    #endregion

    #region 道具
    //打开底部墙壁
    public void AddBottomWall(bool open = true)
    {
        bottomWall.SetActive(open);
    }

    public void AddFloatBoard()
    {
        FloatBoard fBoard = PrefabManager.New("FloatBoard").GetComponent<FloatBoard>();
        fBoard.transform.SetParent(sceneContent , false);
        // X comes from this controller's own position, Y from the static value on FloatBoard, and
        // the inverse container scale keeps it at unit size.
        fBoard.transform.position = new Vector2(transform.position.x - 2.4f, FloatBoard.boardStartY);
        fBoard.transform.localScale = new Vector3(1 / sceneScale.x, 1 / sceneScale.y, 1 / sceneScale.z);
    }

    public void AddSlowZone()
    {
        slowZone.SetActive(true);
        // Calling this again resets the timer to 10 s instead of adding to it.
        slowZoneTime = 10f;
    }

    public void OnSlowZoneTrigger()
    {
        Ball ball = ColliderMessage.TriggerCollider2D.gameObject.GetComponent<Ball>();
        if(ball != null)
        {
            // Gravity is set to zero on both entering and leaving the zone.
            ball.rb2D.gravityScale = 0;
            switch (ColliderMessage.messageType)
            {
                case ColliderMessage.MessageType.TriggerEnter2D:
                    ball.ToSlowSpeed(0.5f);
                    SlowZoneBalls.Add(ball);
                    break;
                case ColliderMessage.MessageType.TriggerExit2D:
                    ball.ToNormalSpeed(false);
                    SlowZoneBalls.Remove(ball);
                    break;
                default:
                    break;
            }
        }
    }

    public void AddPower()
    {
        // Counted down in FixedUpdate, and calling again resets it to 10 s.
        powerTime = 10f;
    }

    #endregion

    public void ApplyAdBallEffect()
    {
        // Normal means no ad reward is pending.
        if (AdBallType == Ball.BallType.Normal)
        {
            return;
        }
        else
        {
            switch (AdBallType)
            {
                case Ball.BallType.Missile:
                    board.GetMissile();
                    GameView.Instance.AddSkillTag(AdBallType);
                    break;
                case Ball.BallType.BottomWall:
                    AddBottomWall();
                    GameView.Instance.AddSkillTag(AdBallType);
                    break;
                case Ball.BallType.FloatBoard:
                    AddFloatBoard();
                    GameView.Instance.AddSkillTag(AdBallType);
                    break;
                case Ball.BallType.SlowZone:
                    AddSlowZone();
                    GameView.Instance.AddSkillTag(AdBallType);
                    break;
                case Ball.BallType.Enlarge:
                    board.GetEnlarge();
                    GameView.Instance.AddSkillTag(AdBallType);
                    break;
                case Ball.BallType.Power:
                    AddPower();
                    GameView.Instance.AddSkillTag(AdBallType);
                    break;
                default:
                    break;
            }
            // Reset so the reward is applied only once.
            AdBallType = Ball.BallType.Normal;
            GameView.Instance.RefreshUI();
        }
    }

    #endregion
}
