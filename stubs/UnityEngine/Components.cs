/*
 * Stand-in for the Unity engine's built-in components and assets: UI (Text, Image, Canvas),
 * SpriteRenderer, Sprite, audio, Animator, ParticleSystem and the 2D physics types. No renderer and
 * no physics engine: each keeps the values the scripts set and read.
 */
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Canvas : Component
    {
        public int sortingOrder;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true from here on; Unity clears isPlaying once the clip has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animator : Component
    {
        public string CurrentState { get; private set; }
        public void Play(string stateName) { CurrentState = stateName; }
        /// <summary>
        /// Layer and normalizedTime are ignored here, unlike Unity, which starts the state at that
        /// layer and point in time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
    }

    /// <summary>Alive until its duration of game time has passed since it came alive, or while a child is.</summary>
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float duration = 1f;
        private float m_born;

        void OnEnable() { m_born = Time.time; }

        public bool IsAlive(bool withChildren = true)
        {
            if (Time.time - m_born < duration) return true;
            return withChildren && Enumerable.Range(0, transform.childCount)
                .Select(i => transform.GetChild(i).GetComponent<ParticleSystem>())
                .Any(child => child != null && child.IsAlive(true));
        }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Velocity changes at once here; Unity applies added forces at the next physics step.
            velocity += force * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += torque * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
    }

    public struct ContactPoint2D
    {
        public Collider2D collider { get; internal set; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject gameObject, Collider2D collider)
        {
            this.gameObject = gameObject;
            contacts = new[] { new ContactPoint2D { collider = collider } };
        }
        public GameObject gameObject { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }
}
