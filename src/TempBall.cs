using UnityEngine;

/// <summary>
/// A ball won from a ball prop: it falls to the bottom and joins the balls after the volley.
/// </summary>
public class TempBall : MonoBehaviour
{
    public Rigidbody2D rb2D;

    void Awake()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }
}
