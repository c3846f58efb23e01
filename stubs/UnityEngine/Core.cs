// Stand-in for Unity's object model (Object, GameObject, Component, Transform) and small static
// services (Debug, PlayerPrefs in memory, Application, Screen, Time, Input): only what the
// scripts, the other stand-ins and play/ call. Unity is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public string name { get; set; }
    internal virtual bool Dead => destroyed;

    /// <summary>A destroyed object equals null, as in Unity.</summary>
    public static bool operator ==(Object a, Object b)
    {
        bool deadA = a is null || a.Dead, deadB = b is null || b.Dead;
        return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object other && this == other;
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>Clones a GameObject's components. Prefabs are held inactive; the clone is active.</summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        // Unlike Unity, only the components are copied and children are not cloned. The original
        // must be a GameObject, where Unity also accepts a component, and the clone is active even
        // when the original is not, where Unity keeps the original's active state.
        var source = original as GameObject;
        var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
        clone.components.AddRange(source.components.Select(c => c.CopyTo(clone)));
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone as T;
    }

    public static Object FindObjectOfType(Type type) => Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);

    /// <summary>
    /// Destruction takes effect at once, children first, whereas Unity waits until the end of the
    /// current frame before destroying.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject go)
        {
            go.transform.children.ToList().ForEach(c => Destroy(c.gameObject));
            Engine.Objects.Remove(go);
        }
        (obj as Component)?.gameObject.components.Remove((Component)obj);
        obj.destroyed = true;
    }

    public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool keep;
    private bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.Objects.Add(this);
    }

    public string tag { get; set; } = "Untagged";
    public Transform transform { get; private set; }
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// Only sets the flag, whereas Unity also sends OnEnable or OnDisable to the object's scripts.
    /// </summary>
    public void SetActive(bool value) => active = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>A RectTransform replaces the Transform, as Unity does for UI objects.</summary>
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        if (c is Transform t) transform = t; else components.Add(c);
        return c;
    }

    public void SendMessage(string methodName, object value = null) =>
        components.OfType<MonoBehaviour>().ToList().ForEach(s => Engine.Send(s, methodName, value));

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    internal override bool Dead => destroyed || gameObject.destroyed;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal virtual Component CopyTo(GameObject owner)
    {
        var c = (Component)MemberwiseClone();
        c.gameObject = owner;
        return c;
    }
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

    internal override Component CopyTo(GameObject owner)
    {
        var c = (MonoBehaviour)base.CopyTo(owner);
        c.awoken = c.started = false;
        return c;
    }
}

/// <summary>Position adds up through the parents, kept when the parent changes; Find sees inactive children.</summary>
public class Transform : Component
{
    private Transform parentTransform;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition { get; set; }
    public Quaternion rotation { get; set; }
    public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

    /// <summary>
    /// Only adds positions, where Unity also applies each parent's rotation and scale.
    /// </summary>
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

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

    public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
}

public class RectTransform : Transform { }

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values are held in memory only and are lost when the process ends, unlike Unity, which saves
    /// them on the device.
    /// </summary>
    private static readonly Dictionary<string, float> floats = new();
    public static float GetFloat(string key, float defaultValue) => floats.GetValueOrDefault(key, defaultValue);
    public static void SetFloat(string key, float value) => floats[key] = value;
    public static void DeleteAll() => floats.Clear();
}

public static class Application
{
    public static int targetFrameRate { get; set; }
    public static void OpenURL(string url) => Console.WriteLine("[Application] open " + url);
}

public static class Screen
{
    public static int width => 1920;
    public static int height => 1080;
}

public static class Time
{
    public static float timeScale { get; set; } = 1;
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    internal static bool tapped, down;
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
}
