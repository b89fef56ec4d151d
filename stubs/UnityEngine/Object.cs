// Stand-in for Unity's scene objects (UnityEngine.Object, GameObject, Component, MonoBehaviour):
// a plain headless object tree with the members the scripts call. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies the object with its children and components, and the public and serialized field
        /// values of each, named "name(Clone)" and placed under parent at the given world pose.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject clone = Clone(original as GameObject, parent);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            var clone = new GameObject(original.name);
            clone.transform.SetParent(parent);
            ((RectTransform)clone.transform).CopyLayout((RectTransform)original.transform);
            clone.SetActive(original.activeSelf);
            foreach (Component component in original.components)
            {
                if (component is Transform) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Values are copied as they stand, so a reference into the original's
                        // hierarchy, or a list, is shared with the copy. Unity instead remaps such
                        // references to the clone's own objects.
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField))) field.SetValue(copy, field.GetValue(component));
                    }
                }
                clone.Add(copy);
            }
            foreach (Transform child in original.transform) Clone(child.gameObject, clone.transform);
            return clone;
        }

        /// <summary>Takes a game object, with its children, out of the scene at once.</summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).transform.SetParent(null);
            // Unity waits until the frame ends and then makes destroyed objects compare equal to
            // null. Here the removal is immediate and existing references stay non-null.
            SceneManager.rootObjects.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object joins the current scene, at its root.</summary>
        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform, whereas here every object gets a
            // RectTransform.
            Add(new RectTransform());
            SceneManager.rootObjects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        internal void Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            Add(component);
            return component;
        }

        /// <summary>The first object of that name that is active in the hierarchy, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in SceneManager.rootObjects)
            {
                GameObject found = Find(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Find(GameObject current, string name)
        {
            if (!current.activeSelf) return null;
            if (current.name == name) return current;
            foreach (Transform child in current.transform)
            {
                GameObject found = Find(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Debug.Log(message);
    }

    public class CanvasRenderer : Component { }
}
