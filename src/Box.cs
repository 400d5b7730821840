using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A box of the paddle mode: balls and missile bullets wear its hp down; at 0 the next box comes.
/// </summary>
public class Box : MonoBehaviour
{
    /// <summary>
    /// True from a box's break until it has burst.
    /// </summary>
    public static bool Booming = false;
    public int hp;
    public Text hpText;

    public void SetHP(int hp)
    {
        this.hp = hp;
        hpText.text = hp.ToString();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (hp <= 0)
        {
            return;
        }
        Ball ball = collision.gameObject.GetComponent<Ball>();
        if (ball != null)
        {
            SetHP(Mathf.Max(0, hp - ball.DamageValue));
        }
        else if (collision.gameObject.GetComponent<Rigidbody2D>() != null)
        {
            // A missile bullet takes 1 and is spent.
            SetHP(hp - 1);
            Destroy(collision.gameObject);
        }
        if (hp == 0)
        {
            GameControl.Instance.NextBox(this);
        }
    }

    /// <summary>
    /// Bursts the box and drops a power-up ball at its centre; the box stays queued until ClearBox.
    /// </summary>
    public void Boom()
    {
        gameObject.SetActive(false);
        GameControl.Instance.AddBall(transform.position, Ball.GetRandomTypes()[0], true);
        Booming = false;
    }
}
