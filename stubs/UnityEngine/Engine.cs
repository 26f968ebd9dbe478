// Stand-in for the Unity engine, not the engine itself: the members the game's scripts call,
// holding state only (no drawing, no sound, no input). EngineLoop.Step plays one frame of the
// engine's loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using DG.Tweening;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Here, destroying a component does nothing, and a GameObject just leaves the live list at
        /// once. Unity also destroys its components and finishes destruction after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject _go = obj as GameObject;
            if (_go != null)
            {
                GameObject.s_Live.Remove(_go);
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_Live = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            this.activeSelf = true;
            this.transform = AddComponent<Transform>();
            s_Live.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        /// <summary>
        /// Unlike Unity, this stub does not call Awake on the new component.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T _component = (T)Activator.CreateInstance(typeof(T), true);
            _component.gameObject = this;
            m_Components.Add(_component);
            return _component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component _component in m_Components)
            {
                if (_component is T)
                {
                    return _component as T;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// One frame of the engine: time moves on, Start runs once and Update every frame on the
    /// behaviours of live, active objects, then tweens advance. As in the engine, an exception out
    /// of Start or Update is logged and the frame goes on.
    /// </summary>
    public static class EngineLoop
    {
        public static void Step(float deltaTime)
        {
            Time.time += deltaTime;
            // Unity runs every pending Start before the frame's Updates; here each behaviour's
            // Start is followed at once by its own Update.
            foreach (GameObject _go in GameObject.s_Live.ToArray())
            {
                foreach (Component _component in _go.m_Components.ToArray())
                {
                    MonoBehaviour _behaviour = _component as MonoBehaviour;
                    if (_behaviour == null || !_go.activeSelf || !GameObject.s_Live.Contains(_go))
                    {
                        continue;
                    }
                    if (!_behaviour.m_Started)
                    {
                        _behaviour.m_Started = true;
                        Call(_behaviour, "Start");
                    }
                    Call(_behaviour, "Update");
                }
            }
            Tweener.StepAll(deltaTime);
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo _method = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (_method == null)
            {
                return;
            }
            try
            {
                _method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// In Unity, identifier is a read-only property holding the built app's id; here it is a
        /// settable field, empty until set.
        /// </summary>
        public static string identifier = string.Empty;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// Missing art and sound: every asset asked for is a blank placeholder with that name.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            T _asset = new T();
            _asset.name = path;
            return _asset;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays nothing: it keeps the clip it was asked to play and prints its name.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            Debug.Log("[audio] " + clip.name);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// Public fields to and from JSON, handed on to System.Text.Json.
    /// </summary>
    public static class JsonUtility
    {
        /// <summary>
        /// With IncludeFields, System.Text.Json also writes public properties and skips private
        /// [SerializeField] fields, unlike Unity's JsonUtility.
        /// </summary>
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        }
    }
}
