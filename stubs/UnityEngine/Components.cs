// Stand-in for the Unity engine's components and value types that the game's scripts use
// (animation, audio, sprites, 2D physics, vectors). Nothing is drawn or heard: their state is
// kept for the host to show, and a sound that starts or stops is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        /// <summary>
        /// Stand-in only: the bools set so far, for the host to show.
        /// </summary>
        public IReadOnlyDictionary<string, bool> bools => values;

        public void SetBool(string name, bool value) => values[name] = value;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Sound plays: " + gameObject.name);
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine("Sound stops: " + gameObject.name);
            }
            isPlaying = false;
        }
    }

    /// <summary>
    /// A named placeholder: no pixels.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionX = 1,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyConstraints2D constraints;
    }

    /// <summary>
    /// The host tells which trigger the player touches.
    /// </summary>
    public class Collider2D : Component
    {
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// A step of at most maxDistanceDelta from current straight to target.
        /// </summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = MathF.Sqrt(dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            float part = maxDistanceDelta / distance;
            return new Vector3(current.x + dx * part, current.y + dy * part, current.z + dz * part);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// The host clicks it only while it is active and interactable, as Unity's event system does.
    /// </summary>
    public class Button : Component
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Stand-in for Unity's analytics service: a transaction is printed, not sent.
    /// </summary>
    public static class Analytics
    {
        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Console.WriteLine($"Analytics.Transaction: {productId} {amount} {currency}");
        }
    }
}
