using UnityEngine;

/// <summary>
/// A prop of a row in the shooting mode, taken by the first ball that passes it.
/// </summary>
public class Prop : MonoBehaviour
{
    public enum PropType
    {
        Ball,
        Coin,
    }

    public PropType type;

    public static Prop Create(PropType pt)
    {
        // The prefab name uses the enum name, e.g. "PropCoin".
        return PrefabManager.New("Prop" + pt).GetComponent<Prop>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Ball2>() != null)
        {
            GameControl2.Instance.OnPropTrigger(type, transform.localPosition);
            Destroy(gameObject);
        }
    }
}
