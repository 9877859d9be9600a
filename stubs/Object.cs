// A stand-in for the Unity engine, which can't run here: objects, components and UI transforms,
// with only the members that src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Copies the object tree of the component and returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject copy = Copy(original.gameObject, null);
            copy.name += "(Clone)";
            Engine.Activate(copy);
            return (T)copy.components[original.gameObject.components.IndexOf(original)];
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.Attach(parent);
            copy.transform.CopyFrom(source.transform);
            // The transform, first, is copied above; each other component becomes a new instance.
            foreach (Component component in source.components.Skip(1))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // The fields Unity serialises; events and other objects are left to the field initialisers.
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly &&
                            (field.FieldType.IsValueType || field.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(field.FieldType)))
                        {
                            // References are copied as they stand, so one to an object inside the
                            // copied tree still points into the original; Unity's Instantiate
                            // redirects such references to the copies and also copies serialisable
                            // classes and lists, which keep their initialisers here.
                            field.SetValue(clone, field.GetValue(component));
                        }
                    }
                }
            }
            foreach (GameObject child in source.transform.children)
            {
                Copy(child, copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed, at once and without OnDisable or OnDestroy; Unity
            // also destroys components and defers destruction to the end of the frame.
            if (obj is GameObject gameObject)
            {
                gameObject.transform.Attach(null);
                Engine.roots.Remove(gameObject);
                foreach (GameObject each in Engine.Tree(gameObject))
                {
                    each.destroyed = true;
                    each.components.ForEach(component => component.destroyed = true);
                }
            }
        }

        public static T FindAnyObjectByType<T>() where T : Object =>
            Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        // One scene only: nothing is unloaded.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag not defined in the project is set.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            // Every object starts with a RectTransform here; Unity gives a new GameObject a plain
            // Transform.
            components.Add(new RectTransform { gameObject = this });
            Engine.roots.Add(this);
        }

        public void SetActive(bool value)
        {
            bool changed = activeSelf != value;
            activeSelf = value;
            // Deactivating sends nothing here; Unity sends OnDisable to the object's enabled
            // behaviours.
            if (changed && value)
            {
                Engine.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The object itself first, then its children depth first, active ones only.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(routine);
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Every transform here is a RectTransform: a child's pivot is placed from the centre of its
    /// parent's rect (Unity's default anchoring) and turns with it. Sizes are in screen pixels,
    /// positions in world units.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<GameObject> children = new List<GameObject>();
        internal Vector2 anchored, size, pivotPoint = new Vector2(0.5f, 0.5f);
        internal float z, localAngle;
        public Transform parent { get; private set; }
        /// <summary>
        /// Stored but never applied to positions, sizes or hits, unlike Unity, where scale changes
        /// them.
        /// </summary>
        public Vector3 localScale { get; set; } = Vector3.one;

        internal float Angle => localAngle + (parent == null ? 0 : parent.Angle);
        /// <summary>
        /// The pivot, in pixels from the screen's centre.
        /// </summary>
        internal Vector2 Pixels => parent == null ? anchored : parent.Pixels + Rotate(parent.CentreOffset + anchored, parent.Angle);
        Vector2 CentreOffset => new Vector2((0.5f - pivotPoint.x) * size.x, (0.5f - pivotPoint.y) * size.y);

        public Vector3 position
        {
            get
            {
                float pixelsPerUnit = Camera.PixelsPerUnit;
                return new Vector3(Pixels.x / pixelsPerUnit, Pixels.y / pixelsPerUnit, z);
            }
            set
            {
                Vector2 p = (Vector2)value * Camera.PixelsPerUnit;
                anchored = parent == null ? p : Rotate(p - parent.Pixels, -parent.Angle) - parent.CentreOffset;
                z = value.z;
            }
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, Angle);
            set => localAngle = value.z - (parent == null ? 0 : parent.Angle);
        }

        /// <summary>
        /// Keeps the world position and angle, as Unity's default does.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 keep = position;
            float angle = Angle;
            Attach(newParent);
            position = keep;
            eulerAngles = new Vector3(0, 0, angle);
        }

        internal void Attach(Transform newParent)
        {
            (parent == null ? Engine.roots : parent.children).Remove(gameObject);
            parent = newParent;
            (parent == null ? Engine.roots : parent.children).Add(gameObject);
        }

        internal void CopyFrom(Transform source)
        {
            (anchored, size, pivotPoint, z, localAngle, localScale) =
                (source.anchored, source.size, source.pivotPoint, source.z, source.localAngle, source.localScale);
        }

        /// <summary>
        /// The rect's centre, in pixels from the screen's centre.
        /// </summary>
        internal Vector2 Centre => Pixels + Rotate(CentreOffset, Angle);

        /// <summary>
        /// Whether the rect holds a point given in pixels from the screen's centre.
        /// </summary>
        internal bool Contains(Vector2 point)
        {
            Vector2 local = Rotate(point - Pixels, -Angle);
            float x = local.x + pivotPoint.x * size.x, y = local.y + pivotPoint.y * size.y;
            return x >= 0 && x <= size.x && y >= 0 && y <= size.y;
        }

        static Vector2 Rotate(Vector2 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            return new Vector2((float)(v.x * Math.Cos(radians) - v.y * Math.Sin(radians)), (float)(v.x * Math.Sin(radians) + v.y * Math.Cos(radians)));
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Rect rect => new Rect(-pivotPoint.x * size.x, -pivotPoint.y * size.y, size.x, size.y);
        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 pivot { get => pivotPoint; set => pivotPoint = value; }
        public Vector2 anchoredPosition { get => anchored; set => anchored = value; }

        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
    }
}
