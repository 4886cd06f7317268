// Stand-in for the Unity engine (it cannot be had here): objects, components, behaviours and
// coroutines, written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool Alive
        {
            get { return !destroyed; }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || !a.Alive;
            bool bNull = (object)b == null || !b.Alive;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        /// <summary>
        /// Unity's Destroy takes any Object, a single component too; this stub takes only a
        /// GameObject and queues it with the time it is due.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0)
        {
            Engine.destroyQueue.Add((obj, Engine.now + t));
        }

        public static void DestroyImmediate(GameObject obj)
        {
            Engine.DestroyNow(obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        internal bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the listed component types only RectTransform is used, to pick the transform
            // kind; Unity's constructor adds every listed component, which this stub does not.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(transform);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy)
            {
                Engine.AwakeTree(transform);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            // As a loaded scene does, null elements of public arrays of serializable classes get
            // a new instance.
            foreach (FieldInfo f in typeof(T).GetFields())
            {
                Type e = f.FieldType.GetElementType();
                if (e != null && e.IsDefined(typeof(SerializableAttribute), false) && e.IsClass && f.GetValue(c) is Array a)
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        a.SetValue(a.GetValue(i) ?? Activator.CreateInstance(e), i);
                    }
                }
            }
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                Engine.AwakeTree(transform);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.Find(Engine.roots, name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool Alive
        {
            get { return gameObject != null; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour m)
            {
                m.awoken = false;
                m.started = false;
            }
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.RemoveAll(c => c.routine == routine);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
