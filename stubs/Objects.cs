// Stand-in for Unity's object model (UnityEngine): objects, game objects, components, transforms and
// behaviours, with only the members that the scripts, the host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var clone = new GameObject(source.name + "(Clone)");
            // Only the object's own components are copied, shallowly by MemberwiseClone, and the
            // rotation is ignored; Unity's Instantiate also clones the child objects.
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                clone.Add(c.Copy());
            }
            clone.transform.position = position;
            return clone as T;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).persistent = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        public string tag;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        // A RectTransform among the components becomes the transform, as in Unity.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Add(transform);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                Add((Component)Activator.CreateInstance(type));
            }
            Engine.Objects.Add(this);
        }

        internal void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal bool ActiveInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy);
        internal bool Kept => persistent || transform.parent != null && transform.parent.gameObject.Kept;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.Find(o => o.name == name && o.ActiveInHierarchy);
        }

        public void SendMessage(string methodName, object value)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(b => Engine.Method(b, methodName) != null).ToList();
            if (receivers.Count == 0)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
            foreach (var b in receivers)
            {
                Engine.Call(b, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            // Only the parent's position is added; Unity's world position also applies the
            // parents' rotation and scale.
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public void SetParent(Transform parent)
        {
            // The child keeps its localPosition, so its world position moves with the new parent,
            // and it stays in the old parent's child list. Unity's SetParent keeps the world
            // position by default and detaches the child from the old parent.
            this.parent = parent;
            parent.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time)
        {
            Engine.Add(gameObject, this, null, Later(methodName, time));
        }

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName, null);
        }

        public void StartCoroutine(string methodName, object value)
        {
            if (Engine.Call(this, methodName, value) is IEnumerator body)
            {
                Engine.Add(gameObject, this, methodName, body);
            }
        }

        public void StopCoroutine(string methodName)
        {
            Engine.Stop(this, methodName);
        }
    }
}
