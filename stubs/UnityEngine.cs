// Stand-in for the game engine, which cannot be had here: only the members that the scripts in src/
// and the start in example/ call, doing that work for real (positions, parents, cloning, destroying,
// frames, keys, scene loading). Rotation is not kept: the scripts only pass a zero rotation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Ignores its angles and returns a default value, whereas Unity returns the rotation for
        /// those angles.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion();
    }

    public static class Random
    {
        /// <summary>
        /// NextSingle is below 1, so max itself is never returned, whereas Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public enum KeyCode { Space, R, Z }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.released.Contains(key);

        public static bool GetKeyUp(string name) => GetKeyUp(Enum.Parse<KeyCode>(name, true));
    }

    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        // Copies the object with its children and their components; a field that points into the copied
        // hierarchy is pointed at the copy, any other reference stays.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original, copies);
            copy.name += "(Clone)";
            foreach (var component in copies.Values.OfType<MonoBehaviour>())
                for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(component, Remap(field.GetValue(component), copies));
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.localScale = original.transform.localScale;
            copy.transform.position = original.transform.position;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components)
            {
                var clone = (MonoBehaviour)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform)
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj)
                return copies.GetValueOrDefault(obj, obj);
            if (value is Object[] array)
            {
                var mapped = (Object[])array.Clone();
                for (int i = 0; i < mapped.Length; i++)
                    mapped[i] = (Object)Remap(mapped[i], copies);
                return mapped;
            }
            return value;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj) => Engine.destroying.Add(obj);
    }

    public class GameObject : Object
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform(this);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : MonoBehaviour => components.OfType<T>().FirstOrDefault();
    }

    public class MonoBehaviour : Object
    {
        public bool enabled = true;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;
    }

    // Positions are kept relative to the parent, so children move with it.
    public class Transform : Object, IEnumerable
    {
        public readonly GameObject gameObject;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 localPosition;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        internal Transform(GameObject gameObject) { this.gameObject = gameObject; }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                Vector3 origin = parentTransform.position, scale = parentTransform.lossyScale;
                return new Vector3(origin.x + scale.x * localPosition.x, origin.y + scale.y * localPosition.y, origin.z + scale.z * localPosition.z);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 origin = parentTransform.position, scale = parentTransform.lossyScale;
                localPosition = new Vector3((value.x - origin.x) / scale.x, (value.y - origin.y) / scale.y, (value.z - origin.z) / scale.z);
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScale;
                var scale = parentTransform.lossyScale;
                return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
            }
        }

        // Keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    // The engine's frame, which the start calls: the stand-in's own member, not the engine's.
    public static class Engine
    {
        /// <summary>
        /// Each frame adds this fixed amount to Time.time, where Unity adds the real time the frame
        /// took.
        /// </summary>
        const float step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static KeyCode[] released = new KeyCode[0];
        internal static string loading;

        // Moves time on, calls Update on every enabled script of an active object with the given keys
        // released, then carries out destroys and a scene load asked for in the frame.
        public static void Frame(params KeyCode[] keys)
        {
            Time.time += step;
            released = keys;
            foreach (var obj in objects.ToArray())
                if (obj.activeInHierarchy)
                    foreach (var component in obj.components.ToArray())
                        if (component.enabled)
                            component.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
            released = new KeyCode[0];
            foreach (var obj in destroying)
            {
                obj.transform.parent = null;
                Remove(obj);
            }
            destroying.Clear();
            if (loading != null)
            {
                foreach (var obj in objects)
                    obj.destroyed = true;
                objects.Clear();
                var name = loading;
                loading = null;
                SceneManagement.SceneManager.builders[name]();
            }
        }

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (Transform child in obj.transform)
                Remove(child.gameObject);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        // Builds each scene by name, in place of the engine's scene files; the start registers them.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.loading = sceneName;
    }
}
