using UnityEngine;

/// <summary>
/// The aiming arrow of the shooting mode.
/// </summary>
public class ShotPointer : MonoBehaviour
{
    /// <summary>
    /// Stretches the arrow to k times its length.
    /// </summary>
    public void Set(float k)
    {
        transform.localScale = new Vector3(1, k, 1);
    }
}
