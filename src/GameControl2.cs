/*
 * Runs a single-screen ball-shooting round in which the player drags to aim and releases to fire
 * every ball, and boxes are added row by row. Input is mapped into a centred 720x1280 space, where
 * CheckPointerGO turns the drag into shotPower and doShot launches the balls one after another. As
 * balls reach the bottom trigger, OnBallBottomTrigger gathers them at a new launch point. Once all
 * are back, delayAddBall merges the collected bonus balls, records the combo and either adds a row
 * or ends the game. The flag shotting, set by doShot and cleared only by delayAddBall, keeps input
 * locked for the whole shot.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameControl2 : MonoBehaviour
{
    public RectTransform ballContent;
    public RectTransform boxContent;
    public ShotPointer shotPointer;
    public Text ballNumText;
    public Image flashImage;
    public UFO ufo;

    /// <summary>
    /// True from launch until the first ball returns, so only that first ball sets the next launch
    /// point.
    /// </summary>
    private bool shotted;
    private bool shotting ;
    public int ballThemeIndex;
    public static GameControl2 Instance = null;
    private GameObject pointerCenter;
    private Vector2 onTouchPosition;
    private bool onTouch ;
    private float shotTime;
    private Vector3 shotPower;
    /// <summary>
    /// Number of ball props hit during the current shot; delayAddBall waits until tempBallList
    /// holds this many landed temp balls.
    /// </summary>
    private int delayAddCount ;

    public bool revived;

    private static Color BallColor = Color.red;

    public List<Box2> boxes = new List<Box2>();
    private List<Ball2> balls = new List<Ball2>();
    /// <summary>
    /// Balls resting at the launch point; a new shot is allowed only when this matches balls.Count.
    /// </summary>
    private List<Ball2> readyBalls = new List<Ball2>();
    /// <summary>
    /// Launch point, in the same centred 720x1280 units that mouse positions are converted into.
    /// </summary>
    private Vector2 shotPosition = Vector2.down * 385;

    public static int Score ;
    public static int Combo ;

    private List<TempBall> tempBallList = new List<TempBall>();

    public int passRow;

    public static int Round = 0;

    public int round;
    public int score;
    public int combo;

    void Awake ()
    {
        Instance = this;
    }

    void Start ()
    {
        // The best combo is of this game alone.
        Combo = 0;

        // SelectTheme is a single bit flag, so its base-2 log is the bit index, e.g. 8 gives theme
        // 3.
        ballThemeIndex = (int)Mathf.Log(GameData.SelectTheme, 2);

        // Index 9 picks at random among the themes whose bits 0 to 8 are set in ThemeList,
        // skipping theme 1.
        if (ballThemeIndex == 9)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < 9; i++)
            {
                if (i != 1 && ((GameData.ThemeList >> i & 1) > 0))
                {
                    list.Add(i);
                }
            }
            ballThemeIndex = list[Random.Range(0, list.Count)];
        }

        AddLineBox();
        AddBall(shotPosition);
    }

    bool pointerRange
    {
        get
        {
            // Maps the mouse y into a 1280-tall space centred on 0, so only touches below 530
            // count; the top edge maps to 640 and is rejected.
            return (Input.mousePosition.y / Screen.height - 0.5f) * 1280 < 530;
        }
    }

    void Update ()
    {
        if (MyCanvas.Main.CurrentView is GameView2)
        {
            if (Input.GetMouseButtonDown(0) && pointerRange && !shotting)
            {
                onTouch = true;

                if (readyBalls.Count > 0)
                {
                    // Resyncs the launch point with the resting ball, which may have been tweened
                    // there.
                    shotPosition = readyBalls[0].transform.localPosition;
                }

                Vector3 v = (Vector2)(new Vector2((Input.mousePosition.x / Screen.width - 0.5f) * 720, (Input.mousePosition.y / Screen.height - 0.5f) * 1280) - shotPosition);

                // The drag anchor is the touch point pushed 5 units further from the launch point,
                // so a release without movement still yields a small drag vector.
                onTouchPosition = new Vector2((Input.mousePosition.x / Screen.width - 0.5f) * 720, (Input.mousePosition.y / Screen.height - 0.5f) * 1280) + (Vector2)v.normalized * 5;

                if (pointerCenter == null)
                {
                    pointerCenter = PrefabManager.New("PointerCenter");
                }

                pointerCenter.transform.SetParent(transform, false);
                pointerCenter.transform.localPosition = onTouchPosition;
                pointerCenter.transform.position += Vector3.back;

                CheckPointerGO();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Firing needs every ball at rest and a valid final aim; CheckPointerGO recomputes
                // shotPower from the release position.
                if (!shotting && readyBalls.Count == balls.Count && pointerRange && onTouch && CheckPointerGO())
                {
                    StartCoroutine(doShot(shotPower));
                }
                Destroy(pointerCenter);
                onTouch = false;
            }

            if (!shotting)
            {
                ShowBallNum();
            }
        }
    }

    void FixedUpdate ()
    {
        if (MyCanvas.Main.CurrentView is GameView2)
        {
            if (shotting)
            {
                // After 13 seconds of one shot the flash image turns fully opaque, which is what
                // FlashSpeed checks before speeding time up.
                shotTime += Time.fixedDeltaTime;

                if (shotTime > 13)
                {
                    flashImage.color = Color.white;
                }
            }
            // While the button is held, the aim is refreshed every physics step; otherwise the
            // pointer is hidden.
            if (onTouch && Input.GetMouseButton(0) && pointerRange && !shotting)
            {
                if (shotting)
                {
                    return;
                }

                CheckPointerGO();
            } else
            {
                shotPointer.gameObject.SetActive(false);
            }
        }
    }

    bool CheckPointerGO ()
    {
        Vector2 dir = new Vector2((Input.mousePosition.x / Screen.width - 0.5f) * 720, (Input.mousePosition.y / Screen.height - 0.5f) * 1280);
        if (dir.y > 530)
        {
            return false;
        }
        // Points from the current finger position back to the anchor, so dragging down aims up,
        // like a slingshot.
        Vector3 v = onTouchPosition - dir;

        // Aims more than 85 degrees away from straight up are rejected, and the pointer and ball
        // count are hidden.
        if (Vector3.Angle(Vector3.up, v) < 85)
        {
            // Speed is 6 plus the drag length divided by 80, clamped to 0..3, so it ranges from 6
            // to 9; a 160-unit drag gives 8.
            shotPower = v.normalized * (Mathf.Clamp(v.magnitude / 80, 0, 3) + 6);

            shotPointer.gameObject.SetActive(true);
            shotPointer.transform.localPosition = shotPosition;
            // Atan2 measures from the x axis, so subtracting 90 degrees lines up a pointer graphic
            // drawn facing up.
            shotPointer.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg - 90);

            // Passes the speed as a fraction, from 1/3 at speed 6 to 4/3 at speed 9; speed 8 gives
            // 1.
            shotPointer.Set((shotPower.magnitude - 5) / 3);

            ShowBallNum();

            return true;
        }

        shotPointer.gameObject.SetActive(false);
        ballNumText.gameObject.SetActive(false);
        return false;
    }

    void ShowBallNum()
    {
        ballNumText.gameObject.SetActive(true);
        ballNumText.transform.localPosition = (Vector2)shotPosition + Vector2.up * 50;
        ballNumText.text = "x" + readyBalls.Count;
    }

    /// <summary>
    /// Gives every ball the same velocity, 0.1 seconds apart, taking each one out of readyBalls and
    /// counting down the label. NewPlayControl.OnOneShotStart here is paired with OnOneShotEnd in
    /// delayAddBall.
    /// </summary>
    IEnumerator doShot (Vector3 dir)
    {
        NewPlayControl.OnOneShotStart();
        shotted = true;
        shotting = true;

        int count = balls.Count;

        foreach (var item in balls)
        {
            item.rb2D.velocity = dir;
            readyBalls.Remove(item);
            ballNumText.text = "x" + (--count);
            yield return new WaitForSeconds(0.1f);
        }

        ballNumText.gameObject.SetActive(false);
        flashImage.gameObject.SetActive(true);
    }

    public void FlashSpeed ()
    {
        if (flashImage.color.a >= 1)
        {
            Time.timeScale = 5;
        }
    }

    public void OnBallBottomTrigger ()
    {
        // Reads the collider that ColliderMessage stored for the current trigger event.
        Ball2 ball = ColliderMessage.TriggerCollision2D.gameObject.GetComponent<Ball2>();

        // The IndexOf check stops a ball that is already resting from being counted twice.
        if (ball != null && readyBalls.IndexOf(ball) < 0)
        {
            if (shotted)
            {
                // The first ball back stays where it landed and becomes the next launch point; the
                // UFO follows its x. Later balls tween to that point over 0.3 seconds.
                shotPosition = ball.transform.localPosition;

                ufo.DoMoveX(shotPosition.x);

                shotted = false;
            } else
            {
                ball.transform.DOLocalMove(shotPosition, 0.3f);
            }
            ball.rb2D.velocity = Vector2.zero;
            readyBalls.Add(ball);

            // When every ball is back, the shot's wrap-up starts and any 5x speed-up from
            // FlashSpeed ends.
            if (readyBalls.Count == balls.Count)
            {
                StartCoroutine(delayAddBall());

                Time.timeScale = 1;
            }
        }

        TempBall tempBall = ColliderMessage.TriggerCollision2D.gameObject.GetComponent<TempBall>();

        if (tempBall != null && tempBallList.IndexOf(tempBall) < 0)
        {
            tempBall.rb2D.velocity = Vector2.zero;
            tempBallList.Add(tempBall);
        }
    }

    public void OnPropTrigger (Prop.PropType pt, Vector3 pos)
    {
        switch(pt)
        {
            case Prop.PropType.Ball:
                delayAddCount++;
                // The prop position is offset by boxContent's local position, since boxContent
                // scrolls down with each row.
                AddTempBall((Vector3)boxContent.localPosition + pos);
                break;
            case Prop.PropType.Coin:
                GameData.Coin++;
                break;
            default:
                break;
        }
    }

    IEnumerator delayAddBall ()
    {
        while (delayAddCount > 0)
        {
            yield return 1;
            // Waits one frame at a time until every temp ball counted by delayAddCount has landed.
            // For example, two ball props hit gives two temp balls, then two real balls and a "+2"
            // tag.
            if (delayAddCount == tempBallList.Count)
            {
                foreach (var item in tempBallList)
                {
                    item.transform.DOLocalMove(shotPosition, 0.2f);
                }
                yield return new WaitForSeconds(0.2f);
                foreach (var item in tempBallList)
                {
                    AddBall(shotPosition);
                    Destroy(item.gameObject);
                }

                PrefabManager.New("AddBallTag").GetComponent<AddBallTag>().Set(transform, shotPosition + Vector2.up * 50, "+" + delayAddCount);

                tempBallList.Clear();
                delayAddCount = 0;
            }
        }

        shotting = false;
        shotTime = 0;

        flashImage.color = Color.clear;
        flashImage.gameObject.SetActive(false);

        NewPlayControl.OnOneShotEnd();

        // Keeps the best combo across shots in the static Combo, then resets the per-shot count.
        if (combo > Combo)
        {
            Combo = combo;
        }
        combo = 0;

        // The game ends once the oldest tracked row is six rows behind the newest.
        if (BoxHeightDelta < 6)
        {
            AddLineBox();
        } else
        {
            Debug.Log("game over!");
            enabled = false;
            Score = score;
            // After a revive has been used, a second game over plays the DoOver animation before
            // the settlement view.
            if (revived)
            {
                DoOver();
            } else
            {
                View<GameSettlementView2>.GetInstance();
            }
        }
    }

    public void DoOver ()
    {
        enabled = false;

        revived = true;

        // Drops the boxes 50 units, destroys them all, and opens the settlement view half a second
        // after the drop ends.
        boxContent.DOLocalMoveY(boxContent.localPosition.y - 50, 0.2f).OnComplete(() => {
            boxes.ForEach(x => x.Bomb());
            SoundManager.Play(SoundManager.SoundType.fall);
            Timer.DelayToDo(() => View<GameSettlementView2>.GetInstance(), 0.5f);
        });

    }

    public void DoRevive ()
    {
        enabled = true;
        // Marks the revive as used, so the next game over goes through DoOver.
        revived = true;
    }

    public void AddCombo ()
    {
        // Thresholds scale with ball count through integer division. With 10 balls, combo going
        // from 29 to 30 moves the value from 2 to 3 and shows GOOD. Since combo resets each shot,
        // each label can appear at most once per shot.
        int old = combo / balls.Count;

        combo++;

        int newOne = combo / balls.Count;

        if (old < 3 && newOne >= 3)
        {
            SoundManager.Play(SoundManager.SoundType.good1);
            EvaluateTag.Create("GOOD!");
        }
        if (old < 6 && newOne >= 6)
        {
            SoundManager.Play(SoundManager.SoundType.good2);
            EvaluateTag.Create("GREAT!");
        }
        if (old < 9 && newOne >= 9)
        {
            SoundManager.Play(SoundManager.SoundType.good3);
            EvaluateTag.Create("EXCELLENT!");
        }
        if (old < 12 && newOne >= 12)
        {
            SoundManager.Play(SoundManager.SoundType.good4);
            EvaluateTag.Create("AMAZING!");
        }
        if (old < 15 && newOne >= 15)
        {
            SoundManager.Play(SoundManager.SoundType.good5);
            EvaluateTag.Create("UNBELIEVABLE!");
        }

        if (combo > 1)
        {
            ComboTag.Create(combo);
        }
    }

    public void AddTempBall (Vector3 pos)
    {
        TempBall ball2 = PrefabManager.New("TempBall").GetComponent<TempBall>();
        ball2.transform.SetParent(ballContent, false);
        ball2.transform.localPosition = pos;
    }

    public void AddBall (Vector3 pos)
    {
        Ball2 ball2 = Ball2.Create();
        balls.Add(ball2);
        // A new ball is counted as ready at once, so it does not block the next shot.
        readyBalls.Add(ball2);
        ball2.transform.SetParent(ballContent, false);

        ball2.transform.localPosition = pos;
    }

    public void AddLineBox ()
    {
        passRow++;

        Round = passRow;

        List<int> posList;
        posList = new List<int>() { 0, 1, 2, 3, 4, 5, 6 };
        // Mixes the seven column indices so that each kind of cell takes the next unused column.
        for (int i = 0; i < posList.Count; i++) //乱序数组，确定出现格子的位置
        {
            int index = Random.Range(0, posList.Count);
            int temp = posList[i];
            posList[i] = posList[index];
            posList[index] = temp;
        }

        // Random.Range with ints excludes the maximum, so this gives 0 up to min(passRow/10, 3)
        // countdown boxes. Row 25 allows 0 to 2.
        int count = Random.Range(0, Mathf.Clamp((int)(1 + passRow / 10), 1, 4));//一排格子中倒计时格子的数量
        int coinCount = Random.Range(0, 3) > 0 ? 1 : 0;
        // Gives 1 up to 4 minus the other counts; with 3 countdown boxes and a coin, Range(1,1)
        // returns 1, so a row uses at most 6 of the 7 columns.
        int restCount = Random.Range(1, 5 - count - coinCount);//一排格子中不含倒计时格子的数量

        for (int i = 0; i < count; i++)
        {
            // Countdown boxes get double the row's hit points and their own sprite.
            var box = AddBox(posList[0], passRow * 2);
            box.GetComponent<Image>().overrideSprite = SpriteManager.Load("bbt/unit/BBT_Fangkuai2");
            posList.RemoveAt(0);
        }

        for (int i = 0; i < restCount; i++)
        {
            AddBox(posList[0], passRow);
            posList.RemoveAt(0);
        }

        for (int i = 0; i < coinCount; i++)
        {
            AddProp(posList[0], Prop.PropType.Coin);
            posList.RemoveAt(0);
        }

        AddProp(posList[0], Prop.PropType.Ball);
        posList.RemoveAt(0);

        // Scrolling 100 units per row offsets the 100-unit rise in spawn height, so each new row
        // appears at the same height on screen.
        boxContent.DOLocalMoveY(boxContent.localPosition.y - 100, 0.5f);
        
        foreach (var x in boxes)
        {
            x.DownAnim();
        }
    }

    public void AddProp (int pos, Prop.PropType pt)
    {
        var go = Prop.Create(pt);
        go.transform.SetParent(boxContent, false);
        // Column 0 to 6 maps to x from 300 down to -300, 100 units apart.
        go.transform.localPosition = Vector3.up * 100 * (4 + passRow) + Vector3.right * 100 * (3 - pos);
    }

    public Box2 AddBox (int pos, int hp)
    {
        var go = PrefabManager.New("Box2");
        go.transform.SetParent(boxContent, false);
        go.transform.localPosition = Vector3.up * 100 * (4 + passRow) + Vector3.right * 100 * (3 - pos);
        var box = go.GetComponent<Box2>();
        // Stores the row number that BoxHeightDelta compares against passRow.
        box.height = passRow;
        box.SetHP(hp);

        return box;
    }

    public int BoxHeightDelta
    {
        get
        {
            if (boxes.Count > 0)
            {
                // Rows added since the row of boxes[0]; for example, passRow 10 and height 4 give
                // 6, which ends the game. An empty list gives 0.
                return passRow - boxes[0].height;
            }
            return 0;
        }
    }
}
