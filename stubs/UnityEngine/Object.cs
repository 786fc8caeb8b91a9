/*
 * Stands in for the Unity engine: its object model (objects, components, transforms, scripts and
 * their coroutines), as far as the scripts in src/ use it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, Source(original).transform.position, Quaternion.identity);
        }

        /// <summary>
        /// Copies the original's object with its children and their scripts' field values into the
        /// scene, as from a prefab, and wakes the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored here, unlike Unity, which gives the copy that
            // rotation.
            GameObject source = Source(original);
            GameObject copy = Engine.Copy(source, null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            Engine.Wake();
            if (original is GameObject)
            {
                return copy as T;
            }
            return (T)(Object)copy.components[source.components.IndexOf(original as Component)];
        }

        public static void Destroy(Object obj)
        {
            // A component cast fails here with InvalidCastException, unlike Unity, where Destroy
            // on a component removes only that component.
            Engine.doomed.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add(Source(target));
        }

        static GameObject Source(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new object joins the running scene.
        /// </summary>
        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here, unlike Unity, which also calls OnEnable or OnDisable on
            // the object's scripts.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake();
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return Engine.Live().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        internal override Component Copy(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Places in world space: a child keeps its offset to its parent, so it moves with it.
    /// </summary>
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform found = this;
            foreach (string part in n.Split('/'))
            {
                found = found?.children.FirstOrDefault(c => c.name == part);
            }
            return found;
        }

        public void Translate(float x, float y, float z)
        {
            localPosition = localPosition + new Vector3(x, y, z);
        }
    }
}
