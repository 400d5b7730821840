// Stand-in for Unity's 2D physics (UnityEngine): bodies move by their velocity and gravity each fixed
// step; there is no collision detection: the host reports contacts through Player.Contact.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public static readonly Vector2 gravity = new Vector2(0, -9.81f);
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>Moves the object, keeping its depth.</summary>
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        internal void Step(float dt)
        {
            velocity += gravity * gravityScale * dt;
            position += velocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }
        /// <summary>The other object of the contact.</summary>
        public GameObject gameObject { get; }
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Handlers that the scene wires to a script's method.</summary>
    public class UnityEvent
    {
        readonly System.Collections.Generic.List<UnityAction> calls = new System.Collections.Generic.List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }

        internal UnityEvent Clone(System.Func<object, object> map)
        {
            var e = new UnityEvent();
            foreach (UnityAction call in calls) e.calls.Add((UnityAction)map(call));
            return e;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        Sprite overrideSpriteValue;
        /// <summary>The sprite shown in place of sprite; reads sprite while none is set.</summary>
        public Sprite overrideSprite { get => overrideSpriteValue ?? sprite; set => overrideSpriteValue = value; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
