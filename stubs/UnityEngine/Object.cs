// Stand-in for the Unity 4.6 engine (UnityEngine), not the engine itself: the objects, components and
// transforms that the game's scripts call, in their plainest working form. No rendering.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public static void Destroy(Object obj)
        {
            Host.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Host.Destroy(obj, t);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here, and a component passed as original throws
            // InvalidCastException. Unity instead clones that component's GameObject and returns
            // the matching component.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Only the root's own components are copied, as shallow clones. Children are not
            // cloned, and fields that point at the original's objects keep pointing there. Unity
            // clones the whole hierarchy and remaps such references to the copy.
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component k = c.Copy();
                    k.gameObject = copy;
                    copy.components.Add(k);
                }
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            // A RectTransform takes the place of the plain Transform.
            if (c is Transform)
            {
                components.Remove(transform);
                transform = c as Transform;
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                    return (T)c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if ((object)found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, while Unity's Find also takes a path with slashes.
            return Host.objects.Find(g => g.name == name && !g.destroyed);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array here. Unity throws for a tag that is not
            // defined.
            return Host.objects.FindAll(g => g.tag == tag && !g.destroyed).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.StopCoroutine(routine);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // A child follows its parent's position and facing (the sign of the x scale).
        internal Vector3 scale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.scale, localScale); }
        }

        public Vector3 position
        {
            // Only the parent's position and scale are applied, never its rotation, unlike Unity.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.scale, localPosition); }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                }
                else
                {
                    Vector3 p = parent.position, s = parent.scale;
                    localPosition = new Vector3((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
                }
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = p;
            }
        }

        public Quaternion rotation
        {
            // This is the local rotation under another name. Unity's rotation is the world
            // rotation, combined with every parent's.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 right
        {
            get
            {
                Vector3 e = localRotation.eulerAngles * (float)(System.Math.PI / 180);
                double sx = System.Math.Sin(e.x), cx = System.Math.Cos(e.x), sy = System.Math.Sin(e.y), cy = System.Math.Cos(e.y);
                double sz = System.Math.Sin(e.z), cz = System.Math.Cos(e.z);
                return new Vector3((float)(cz * cy + sz * sx * sy), (float)(sz * cx), (float)(-cz * sy + sz * sx * cy));
            }
        }

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.magnitude > 0)
            {
                d = d.normalized;
                localRotation = Quaternion.Euler(new Vector3((float)-System.Math.Asin(d.y), (float)System.Math.Atan2(d.x, d.z), 0) * (float)(180 / System.Math.PI));
            }
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
