// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours,
// transforms and coroutines. Host.cs runs them frame by frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        // Unity's null rule: a destroyed object equals null and is false as a bool.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object o) => Host.doomed.Add(o);
        /// <summary>
        /// Only a GameObject can be passed here, since a component fails the cast; Unity also
        /// accepts a component and keeps its game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).scene = null;
        public static T[] FindObjectsOfType<T>() => Host.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().ToArray();
        internal virtual void Kill() => destroyed = true;
    }

    public class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal SceneManagement.Scene scene = Host.building ?? SceneManagement.SceneManager.GetActiveScene();
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal SceneManagement.Scene Scene => transform.parent ? transform.parent.gameObject.Scene : scene;
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            return c;
        }
        /// <summary>
        /// Only exact names match here; Unity's Find also accepts a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string n) => Host.objects.FirstOrDefault(g => g.name == n && g.activeInHierarchy);

        public void SendMessage(string method, object arg = null)
        {
            foreach (var b in comps.OfType<MonoBehaviour>().ToList())
                Host.Call(b, method, arg);
        }

        internal override void Kill()
        {
            base.Kill();
            comps.ForEach(c => c.Kill());
            transform.children.ToList().ForEach(t => t.gameObject.Kill());
            transform.parent = null;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            if (c.Next()) Host.routines.Add(c);
            return c;
        }
        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Position and rotation follow the parent's; scale does not.
        public Vector3 position
        {
            // Unity's world position also scales the local position by the parent's scale; this
            // stub does not.
            get => parent ? parent.position + parent.rotation * localPosition : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }
        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public void Rotate(Vector3 euler, Space space = Space.Self)
        {
            if (space == Space.Self) localRotation = localRotation * Quaternion.Euler(euler);
            else rotation = Quaternion.Euler(euler) * rotation;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int steppedAt = -1;

        // Runs to the next yield; false once the routine has ended.
        internal bool Next()
        {
            steppedAt = Time.frameCount;
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext()) { stack.Pop(); continue; }
                wait = stack.Peek().Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
                return true;
            }
            return false;
        }
    }
}
