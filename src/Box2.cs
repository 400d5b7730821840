/*
 * Tracks a monster block's hit points, shows them on a slider, picks a monster art tier from the
 * starting HP, and swaps the block for a burst effect when HP reaches zero. Each instance adds
 * itself to GameControl2.Instance.boxes in Awake and removes itself in OnDestroy, so that list
 * holds the live boxes. SetHP fills the two frames that Down cycles through, so it has to run
 * before DownAnim.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class Box2 : MonoBehaviour
{
  BoxCollider2D boxCollider2D;
  public int hp;
  public int maxHP;
  public int height;
  public GameObject DiedEffect;
  public Image boxImage;
  [Header("下移动画的帧数")]
  public int AnimFrame;
  [Header("振动的时间")]
  public float ShakeTime;
  [Header("振动强度")]
  public float ShakeStrength;
  [Header("振动速率")]
  [Range(0,100)]
  public int ShakeVibrato;
  [Header("振动随机度")]
  [Range(0,100)]
  public float ShakeRamdomness;
  [Header("振动曲线")]
  public AnimationCurve Curve;
  Sprite[] AnimSprites;



  public int MonsterIndex{ get; private set;}

  public Slider HpLine;

  /// <summary>
  /// Sets current and max HP to the same value and maps it to a tier. Each bound is exclusive: hp
  /// 45 fails &lt; 40 and passes &lt; 60, giving tier 5 and sprites from Monster/5, while 300 or
  /// more gives 16.
  /// </summary>
  public void SetHP (int hp)
  {
    this.hp = maxHP = hp;
    HpLine.value = (float)(hp / this.hp);
    if (hp < 5) {
      MonsterIndex = 1;
    } else if (hp < 10) {
      MonsterIndex = 2;
    } else if (hp < 20) {
      MonsterIndex = 3;
    } else if (hp < 40) {
      MonsterIndex = 4;
    } else if (hp < 60) {
      MonsterIndex = 5;
    } else if (hp < 80) {
      MonsterIndex = 6;
    } else if (hp < 100) {
      MonsterIndex = 7;
    } else if (hp < 120) {
      MonsterIndex = 8;
    } else if (hp < 140) {
      MonsterIndex = 9;
    } else if (hp < 160) {
      MonsterIndex = 10;
    } else if (hp < 180) {
      MonsterIndex = 11;
    } else if (hp < 200) {
      MonsterIndex = 12;
    } else if (hp < 240) {
      MonsterIndex = 13;
    } else if (hp < 260) {
      MonsterIndex = 14;
    } else if (hp < 300) {
      MonsterIndex = 15;
    } else {
      MonsterIndex = 16;
    }
    // Frame 1 serves as both the resting sprite and the first animation frame, and frame 2 is the
    // alternate.
    boxImage.sprite = Resources.Load<Sprite> ("Monster/" + MonsterIndex + "/1");
    AnimSprites[0] = Resources.Load<Sprite> ("Monster/" + MonsterIndex + "/1");
    AnimSprites[1] = Resources.Load<Sprite> ("Monster/" + MonsterIndex + "/2");
  }
  void OnDestroy()
  {
    GameControl2.Instance.boxes.Remove (this);
  }

  void Awake()
  {
    AnimSprites = new Sprite[2];
    GameControl2.Instance.boxes.Add (this);
  }

  void Start ()
  {
    RefreshUI ();
  }

  /// <summary>
  /// Cleared while a shake tween runs, so hits during it don't start an overlapping shake. The
  /// tween's completion sets it back.
  /// </summary>
  bool CanHitAnimPlay = true;

  void OnCollisionEnter2D (Collision2D collision)
  {
    Ball2 b= collision.gameObject.GetComponent<Ball2> ();
    // A box already at 0 HP has burst; it waits only for its deferred destroy.
    if (b != null && hp > 0) {
      if (CanHitAnimPlay) {
        BeHitAnim ();
      }
      // Score gains only the HP actually removed: hp 3 hit for 5 damage clamps to 0 and adds 3,
      // not 5.
      int oldhp=hp;
      hp = Mathf.Max (0, hp - b.DamageValue);
      RefreshUI ();
      SoundManager.Play (SoundManager.SoundType.BBTAN_bo, 1f);
      GameControl2.Instance.score += oldhp-hp;
      GameControl2.Instance.AddCombo();
    }
  }

  void RefreshUI ()
  {
    // Zero HP triggers Bomb instead of a slider update. Start also runs this, so a box that has hp
    // 0 or less at Start bursts on its first frame.
    if (hp > 0) {
      HpLine.value = (float)hp / (float)maxHP;
    } else {
      Bomb ();
    }
  }

  public void Bomb ()
  {
    // Destroy takes effect at the end of the frame, so the lines below can still read this box's
    // position.
    Destroy (gameObject);
    GameObject g = PrefabManager.New ("Box2Boom");
    g.transform.SetParent (GameControl2.Instance.boxContent, false);
    // Places the effect at the box's local spot under boxContent, moved one unit along -z.
    g.transform.localPosition = transform.localPosition+Vector3.back;
    g.GetComponent<MonsterDied> ().DoBoomAnim ();
    SoundManager.Play (SoundManager.SoundType.box2_bomb, 1f);
  }


  public void DownAnim ()
  {
    StartCoroutine ("Down");
  }

  /// <summary>
  /// Alternates the two frames every 0.1 s of scaled time for AnimFrame steps. AnimFrame 4 shows
  /// frames 1, 2, 1, 2 and ends on frame 2.
  /// </summary>
  IEnumerator Down ()
  {
    for (int i = 0; i < AnimFrame; i++) {
      boxImage.sprite = AnimSprites [i % 2];
      yield return new WaitForSeconds (0.1f);
    }
  }

  /// <summary>
  /// 被撞到的动画
  /// </summary>
  void BeHitAnim ()
  {
    CanHitAnimPlay = false;
    Tween t = transform.DOShakePosition (ShakeTime, ShakeStrength, ShakeVibrato, ShakeRamdomness, false, true).SetEase (Curve);
    t.Play ();
    t.OnComplete (() => {CanHitAnimPlay = true;});
  }
}
