using UnityEngine;

/// <summary>
/// A second board that floats a little above the paddle.
/// </summary>
public class FloatBoard : MonoBehaviour
{
    /// <summary>
    /// The world height at which a float board is placed.
    /// </summary>
    public static float boardStartY = -3.6f;
}
