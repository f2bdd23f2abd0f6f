// Stand-in for the Unity engine (not the engine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform, with only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only the bool conversion treats a destroyed object as missing; == is not overloaded, so a
    /// destroyed object does not equal null here as it does in Unity.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>False for null and for a destroyed object, as in Unity.</summary>
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public static GameObject Instantiate(GameObject original)
        {
            return original.Clone(null);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (!obj) return;
            if (t > 0) { Engine.Later(null, null, t, () => Destroy(obj)); return; }
            // Destruction takes effect at once here, while Unity delays it until after the current
            // Update loop.
            obj.destroyed = true;
            if (obj is Component c)
                c.gameObject.components.Remove(c);
            else if (obj is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (Component k in g.components) k.destroyed = true;
                Engine.objects.Remove(g);
            }
        }

        public static T FindObjectOfType<T>()
        {
            return Engine.InScene<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        internal List<Component> components = new List<Component>();

        /// <summary>A new object in the loaded scene.</summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only sets the flag; OnEnable and OnDisable are not called, unlike in Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public bool CompareTag(string t) { return tag == t; }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string t)
        {
            // An undefined tag gives null here, unlike Unity, which throws.
            return Engine.objects.FirstOrDefault(g => g.tag == t && g.activeInHierarchy);
        }

        /// <summary>Adds a component with its public arrays and lists empty, as the editor's serializer leaves them.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here, since the engine loop calls it on the next frame, whereas
            // Unity calls it during AddComponent.
            T c = new T { gameObject = this };
            foreach (var f in typeof(T).GetFields())
                if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included, whereas Unity skips them by default.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            T c = GetComponent<T>();
            return c != null || transform.parent == null ? c : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>Calls the method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A missing method is skipped silently, whereas Unity by default logs an error when no
            // receiver is found.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, methodName, value);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components)
            {
                Component k = c.CopyTo(copy);
                if (k is Behaviour b) b.awoken = b.started = false;
                copy.components.Add(k);
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        internal Component CopyTo(GameObject copy)
        {
            // MemberwiseClone leaves a copy sharing arrays, lists and references with the
            // original, whereas Unity's Instantiate copies serialized fields and remaps references
            // inside the copied hierarchy.
            Component k = (Component)MemberwiseClone();
            k.gameObject = copy;
            return k;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine, null); }
        public void StartCoroutine(string methodName, object value = null)
        {
            Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.owner == this && c.name == methodName); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.routine == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(c => c.owner == this); }

        /// <summary>Calls the method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) { Engine.Later(this, methodName, time, () => Engine.Call(this, methodName)); }
        public void CancelInvoke(string methodName) { Engine.CancelLater(this, methodName); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting it keeps the world position and rotation, as in Unity.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 point) { if (point - position != Vector3.zero) rotation = Quaternion.LookRotation(point - position); }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        public Transform FindChild(string n) { return children.Find(c => c.name == n); }
    }
}
