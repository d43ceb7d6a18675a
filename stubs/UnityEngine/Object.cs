// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform, with only the members that the game calls. EngineHost runs their lifecycle.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return EngineHost.Instantiate(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return EngineHost.ActiveComponents().OfType<T>().ToArray(); }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal Scene scene;
        internal bool self = true;

        /// <summary>
        /// Made while a scene is built (or instantiated into it), the object belongs to that scene;
        /// made outside, it is a prefab.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            scene = EngineHost.building;
            scene?.objects.Add(this);
            transform = new Transform();
            EngineHost.Attach(this, transform);
        }

        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!self || destroyed) return false;
                var parent = transform.parent;
                return ReferenceEquals(parent, null) ? scene != null && scene == EngineHost.scene : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            EngineHost.Refresh(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component { return (T)EngineHost.Add(this, typeof(T)); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null in this stub, unlike Unity, which throws.
            return EngineHost.scene?.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true, awoken, started, on;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; EngineHost.Refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method after that many seconds of scaled time, also while the object is inactive.</summary>
        public void Invoke(string methodName, float time) { EngineHost.Invoke(this, methodName, time); }

        /// <summary>
        /// Returns nothing in this stub, unlike Unity, which returns a Coroutine that can be passed
        /// to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { EngineHost.StartCoroutine(this, routine); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Rotation is a plain field here, so setting a parent's rotation leaves its children where
        /// they are, unlike Unity, which turns and moves children with their parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Moving a transform moves its children with it.</summary>
        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                var delta = value - worldPosition;
                worldPosition = value;
                foreach (var child in children) child.position += delta;
            }
        }

        public Vector3 localEulerAngles
        {
            // These angles read and write the world rotation whatever the parent, unlike Unity,
            // where localEulerAngles is relative to the parent.
            get { var e = rotation.eulerAngles; return new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360)); }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
    }
}
