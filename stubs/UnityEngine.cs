// Stand-in for the Unity engine, with the members that src/ calls. Engine is the host's side: it runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static List<GameObject> objects = new List<GameObject>();
    static List<(IEnumerator routine, float resumeAt)> coroutines = new List<(IEnumerator, float)>();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        // Only Start, FixedUpdate and Update are called, each once a frame; Unity also calls Awake
        // and OnEnable, and runs FixedUpdate on its own fixed step.
        MonoBehaviour[] behaviours = Active<MonoBehaviour>();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (string method in new[] { "FixedUpdate", "Update" })
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, method);
            }
        }
        foreach (var coroutine in coroutines.Where(c => Time.time >= c.resumeAt).ToArray())
        {
            coroutines.Remove(coroutine);
            Run(coroutine.routine);
        }
        Input.keysDown.Clear();
    }

    public static void Clear()
    {
        objects.Clear();
        coroutines.Clear();
    }

    /// <summary>
    /// Checks only each object's own flag, so children of an inactive parent still count, unlike
    /// Unity's activeInHierarchy.
    /// </summary>
    public static T[] Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();

    public static void SetField(object target, string field, object value) => target.GetType().GetField(field, Members).SetValue(target, value);

    internal static void Call(object target, string method, params object[] arguments) => target.GetType().GetMethod(method, Members)?.Invoke(target, arguments);

    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            // A routine started in this frame's Start or Update that yields null resumes later in
            // the same frame; Unity waits for the next one.
            coroutines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f)));
        }
    }
}

public class GameObject
{
    public string name;
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    internal List<Component> components = new List<Component>();
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Any(required.type.IsInstanceOfType))
            {
                AddComponent(required.type);
            }
        }
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public bool CompareTag(string tag) => this.tag == tag;

    /// <summary>
    /// A message with no receiver is skipped silently; Unity logs an error by default.
    /// </summary>
    public void SendMessage(string methodName, object value)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
        {
            Engine.Call(behaviour, methodName, value);
        }
    }
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

// The position is the world's; the rotation turns with the parent's.
public class Transform : Component
{
    public Vector3 position;
    public Transform parent;
    public Quaternion localRotation = Quaternion.identity;

    public Quaternion rotation
    {
        get { return parent == null ? localRotation : parent.rotation * localRotation; }
        // Sets the local rotation even under a parent; Unity converts the world rotation into the
        // parent's space.
        set { localRotation = value; }
    }

    public Vector3 localEulerAngles
    {
        set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
    }

    public Vector3 forward => rotation * Vector3.forward;

    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);

    public static T[] FindObjectsOfType<T>() where T : Component => Engine.Active<T>();
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute { }

public class Header : Attribute
{
    public Header(string header) { }
}

public class RequireComponent : Attribute
{
    public Type type;

    public RequireComponent(Type type) => this.type = type;
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
}

public enum KeyCode { Space, Escape }

// The host sets the axes and the keys pressed in the coming frame.
public static class Input
{
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class PlayerPrefs
{
    static Dictionary<string, string> strings = new Dictionary<string, string>();

    public static void SetString(string key, string value) => strings[key] = value;

    public static string GetString(string key) => strings.TryGetValue(key, out string value) ? value : "";

    public static void DeleteAll() => strings.Clear();
}
