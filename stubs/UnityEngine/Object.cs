// Stand-in for the Unity engine's core objects (UnityEngine.CoreModule): game objects, their
// components, transforms and the life cycle Unity drives on them. Only the members that the
// game's scripts and the host call are here; it does their work for real, and nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Destroys obj t seconds from now, at the end of that frame.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            Engine.destroys.Add((obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        /// <summary>
        /// A new object stands at the root of the scene, active.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            SceneManager.roots.Add(transform);
        }

        public bool activeInHierarchy =>
            !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Sync(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Depth first, this object first, and only on active objects, as Unity's is.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return Engine.Tree(transform).Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name on every script of this active object; a method without
        /// parameters is called without the value.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                {
                    Engine.Send(behaviour, methodName, value);
                }
            }
        }

        /// <summary>
        /// The first active object of that name in the scene.
        /// </summary>
        public static GameObject Find(string name)
        {
            return SceneManager.roots.ToArray().SelectMany(Engine.Tree).Select(t => t.gameObject)
                .FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal void DestroyNow()
        {
            destroyed = true;
            Engine.Sync(this);
            transform.siblings.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    /// <summary>
    /// Holds the object's place in the hierarchy; its children in order, enumerable as Unity's.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 position { get; set; }

        internal List<Transform> siblings => parentTransform == null ? SceneManager.roots : parentTransform.children;

        /// <summary>
        /// Null makes the object a root of the scene. The world position stays.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                siblings.Remove(this);
                parentTransform = value;
                siblings.Add(this);
                Engine.Sync(gameObject);
            }
        }

        public void SetAsLastSibling()
        {
            siblings.Remove(this);
            siblings.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool isEnabled;
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield now, then on in frame time; it stops when this
        /// object is deactivated or destroyed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine running = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(running);
            Engine.Resume(running);
        }
    }
}
