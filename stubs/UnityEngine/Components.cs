// Stand-in for the Unity engine's 2D physics, audio, sprite, UI and image-effect components. There
// is no renderer, sound device or collision detection: a body integrates the forces it is given,
// and EngineHost delivers collisions and triggers that the start or a test names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A plain 2D body: no gravity and no collisions; each fixed step a non-kinematic body moves by its velocity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float drag;
        Vector2 force;
        float torque;

        public void AddForce(Vector2 f) { force += f; }
        public void AddTorque(float t) { torque += t; }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity = (velocity + force * dt) / (1 + drag * dt);
                angularVelocity += torque * dt;
                transform.position += velocity * dt;
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt));
            }
            force = Vector2.zero;
            torque = 0;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public struct ContactPoint2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public ContactPoint2D[] contacts { get; } = new ContactPoint2D[1];

        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public class HingeJoint2D : Behaviour { }

    public class WheelJoint2D : Behaviour { }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public class AudioClip : Object { }

    /// <summary>No sound device: a source only knows whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }

        public override string ToString() { return name + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        float current;
        /// <summary>What the scene binds to the slider; runs when the value changes.</summary>
        public System.Action<float> onValueChanged;

        public float value
        {
            get { return current; }
            set { if (current == value) return; current = value; onValueChanged?.Invoke(value); }
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : UnityEngine.MonoBehaviour
    {
        public float blurAmount;
    }

    public class Bloom : UnityEngine.MonoBehaviour { }
}
