// Plain stand-in for the Unity engine, not Unity: scene objects, cloning, timers, messages, frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Keeps a shared object list and drives it by Frame: new behaviours get Start, then FixedUpdate
/// and Update by name, bodies move, new overlaps send OnTriggerEnter2D, due invokes, tweens and
/// destroys run, and a requested scene loads last.
/// </summary>
public class Object
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public string name;
    /// <summary>
    /// Unity overloads == so a destroyed object equals null; this stub has no such operator, so it
    /// stays non-null and only this flag marks it.
    /// </summary>
    internal bool destroyed;

    public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((() => Engine.Kill(obj), Time.time + t));

    // Fields that point inside the original point to their copies; the rest are kept.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<Object, Object>();
        GameObject clone = original.Copy(copies);
        foreach (Component component in copies.Values.OfType<Component>())
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members))
                {
                    if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object copy))
                    {
                        field.SetValue(component, copy);
                    }
                }
            }
        }
        clone.name += "(Clone)";
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    internal Object Clone() => (Object)MemberwiseClone();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => activeSelf && transform.parent?.gameObject.activeInHierarchy != false;
    /// <summary>
    /// Only sets the flag, unlike Unity, which also sends OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Awake and OnEnable are never sent here, unlike Unity, which calls them when the component is
    /// added; Start waits for the next Frame.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

    internal GameObject Copy(Dictionary<Object, Object> copies)
    {
        var copy = (GameObject)(copies[this] = Clone());
        copy.components = components.Select(c => (Component)(copies[c] = c.Clone())).ToList();
        copy.transform.children = transform.children.Select(t => t.gameObject.Copy(copies).transform).ToList();
        Engine.objects.Add(copy);
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

// A child moves and turns with its parent.
public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    internal Transform _parent;
    internal List<Transform> children = new();

    public int childCount => children.Count;

    public Transform parent
    {
        get => _parent;
        set
        {
            Vector3 keptPosition = position;
            _parent?.children.Remove(this);
            _parent = value;
            _parent?.children.Add(this);
            position = keptPosition;
        }
    }

    float parentAngle => _parent?.rotation.angle ?? 0;

    public Vector3 position
    {
        get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
        set => localPosition = _parent == null ? value : Quaternion.Euler(0, 0, -parentAngle) * (value - _parent.position);
    }

    public Quaternion rotation
    {
        get => Quaternion.Euler(0, 0, localRotation.angle + parentAngle);
        set => localRotation = Quaternion.Euler(0, 0, value.angle - parentAngle);
    }

    public Vector3 up
    {
        get => rotation * Vector3.up;
        set => rotation = Quaternion.LookRotation(Vector3.forward, value);
    }

    public void Rotate(Vector3 eulers) => localRotation.angle += eulers.z;
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void Invoke(string methodName, float time) => Engine.invokes.Add((() => Send(methodName), Time.time + time));

    // A message reaches the method of its name, whatever its access, while the behaviour stands; what it throws is logged.
    internal void Send(string message, params object[] args)
    {
        try
        {
            (destroyed ? null : GetType().GetMethod(message, Members))?.Invoke(this, args);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException);
        }
    }
}

// The host's side: the running scene and its frame loop.
public static class Engine
{
    public static readonly List<GameObject> objects = new();
    internal static readonly List<(Action action, float time)> invokes = new(), destroys = new();
    static HashSet<(Collider2D, Collider2D)> _touching = new();

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        // FixedUpdate runs exactly once a frame here, and not at all while timeScale is 0, unlike
        // Unity's fixed timestep, which can run it zero or several times a frame.
        if (Time.timeScale > 0)
        {
            Send("FixedUpdate");
            Physics();
        }
        Send("Update");
        RunDue(invokes);
        DG.Tweening.Tween.Step();
        RunDue(destroys);
        Input.pressed.Clear();
        if (SceneManagement.SceneManager.loading != null)
        {
            Load(SceneManagement.SceneManager.loading);
        }
    }

    // Ends the running scene and has the host build the named one.
    public static void Load(string sceneName)
    {
        objects.ToList().ForEach(Kill);
        SceneManagement.SceneManager.loading = null;
        SceneManagement.SceneManager.activeScene = sceneName;
        SceneManagement.SceneManager.build(sceneName);
    }

    // Takes what the host keeps as a prefab out of the running scene.
    public static GameObject Prefab(GameObject prefab)
    {
        objects.Remove(prefab);
        prefab.transform.children.ForEach(child => Prefab(child.gameObject));
        return prefab;
    }

    static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    static void Send(string message)
    {
        foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started && b.gameObject.activeInHierarchy))
        {
            behaviour.Send(message);
        }
    }

    static void Physics()
    {
        foreach (Rigidbody2D body in Live<Rigidbody2D>())
        {
            body.velocity *= 1 / (1 + Time.deltaTime * body.drag);
            body.transform.position += body.velocity * Time.deltaTime;
        }
        List<Collider2D> colliders = Live<Collider2D>();
        var touching = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            touching.UnionWith(colliders.Skip(i + 1).Where(colliders[i].Overlaps).Select(other => (colliders[i], other)));
        }
        foreach (var (a, b) in touching.Except(_touching))
        {
            a.Enter(b);
            b.Enter(a);
        }
        _touching = touching;
    }

    static void RunDue(List<(Action action, float time)> timers)
    {
        foreach (var due in timers.Where(t => t.time <= Time.time).ToList())
        {
            timers.Remove(due);
            due.action();
        }
    }

    internal static void Kill(Object obj)
    {
        obj.destroyed = true;
        if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
            return;
        }
        var gameObject = (GameObject)obj;
        objects.Remove(gameObject);
        gameObject.transform._parent?.children.Remove(gameObject.transform);
        gameObject.components.ForEach(c => c.destroyed = true);
        gameObject.transform.children.ToList().ForEach(child => Kill(child.gameObject));
    }
}
