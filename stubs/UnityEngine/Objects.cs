// Stand-in for the Unity engine's objects, which no registry serves: only what src/ calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal List<Invocation> invocations = new List<Invocation>();

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { method = methodName, next = Time.time + time, rate = repeatRate });
        }
    }

    internal class Invocation
    {
        public string method;
        public float next;
        public float rate;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only this object's flag changes; children stay active, unlike Unity, where an inactive
        /// parent deactivates its whole hierarchy.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake is sent as soon as the component is added, even on an inactive object; Unity
            // waits until the object is active.
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// Keeps its place and turn relative to its parent, so what hangs under an object moves with it.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition;
        Quaternion localRotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform = value;
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// No scale is applied here, unlike Unity's TransformPoint.
        /// </summary>
        public Vector3 TransformPoint(Vector3 position) => this.position + rotation * position;
        public Vector3 InverseTransformPoint(Vector3 position) => Quaternion.Inverse(rotation) * (position - this.position);
    }
}
