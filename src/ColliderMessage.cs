using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes its collider's 2D messages on to the handlers set in the scene; the handlers read the
/// contact from the static fields.
/// </summary>
public class ColliderMessage : MonoBehaviour
{
  public enum MessageType
  {
    TriggerEnter2D,
    TriggerExit2D,
    CollisionEnter2D,
  }

  public static Collider2D TriggerCollider2D;
  public static Collision2D TriggerCollision2D;
  public static MessageType messageType;

  public UnityEvent onTriggerEnter2D = new UnityEvent ();
  public UnityEvent onTriggerExit2D = new UnityEvent ();
  public UnityEvent onCollisionEnter2D = new UnityEvent ();

  void OnTriggerEnter2D (Collider2D other)
  {
    TriggerCollider2D = other;
    messageType = MessageType.TriggerEnter2D;
    onTriggerEnter2D.Invoke ();
  }

  void OnTriggerExit2D (Collider2D other)
  {
    TriggerCollider2D = other;
    messageType = MessageType.TriggerExit2D;
    onTriggerExit2D.Invoke ();
  }

  void OnCollisionEnter2D (Collision2D collision)
  {
    TriggerCollision2D = collision;
    TriggerCollider2D = collision.collider;
    messageType = MessageType.CollisionEnter2D;
    onCollisionEnter2D.Invoke ();
  }
}
