// Stand-in for the Unity engine: a scene, a player loop that a host runs and System.Numerics' math; no renderer.
global using Vector3 = System.Numerics.Vector3;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class SerializeFieldAttribute : Attribute { }
public enum Space { Self }
public enum KeyCode { Escape }
public enum CursorLockMode { None, Locked }

public class Object
{
    /// <summary>
    /// Only public fields are pointed at the copies; Unity also remaps private serialized fields,
    /// which here keep referring to the originals.
    /// </summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        var root = original as GameObject ?? (original as Component).gameObject;
        root.Clone(map);
        foreach (var o in map.Values)
        {
            foreach (var f in o.GetType().GetFields())
            {
                if (f.GetValue(o) is Object v && map.TryGetValue(v, out var copy))
                {
                    f.SetValue(o, copy);
                }
            }
        }
        ((GameObject)map[root]).transform.parent = parent;
        return (T)map[original];
    }

    /// <summary>
    /// Removes the object at once, children and components included, while Unity waits until the
    /// frame ends.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject g)
        {
            GameObject.scene.Remove(g);
            g.transform.children.ToList().ForEach(t => Destroy(t.gameObject));
            g.components.ToList().ForEach(Destroy);
        }
        else if (obj is Component c)
        {
            c.gameObject.components.Remove(c);
            Engine.Call(c, "OnDestroy");
        }
    }
}

public class GameObject : Object
{
    public static List<GameObject> scene = new();
    public List<Component> components = new();
    public bool activeSelf = true;
    public Transform transform => (Transform)components[0];

    public GameObject(Transform parent = null)
    {
        scene.Add(this);
        AddComponent<Transform>().parent = parent;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    internal void Clone(Dictionary<Object, Object> map)
    {
        map[this] = new GameObject { activeSelf = activeSelf, components = components.Select(c => (Component)(map[c] = c.Copy())).ToList() };
        transform.children.ToList().ForEach(t => t.gameObject.Clone(map));
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal Component Copy() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component { }
public class Canvas : Component { }

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = new(N.Quaternion.Identity);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public IEnumerable<Transform> children => GameObject.scene.Select(g => g.transform).Where(t => t.parent == this);
    public Vector3 forward => rotation * Vector3.UnitZ;
    public Vector3 right => rotation * Vector3.UnitX;

    public void Rotate(Vector3 eulers, Space relativeTo) => localRotation *= Quaternion.Euler(eulers.X, eulers.Y, eulers.Z);
}

public record struct Quaternion(N.Quaternion value)
{
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.value * b.value);
    public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.Transform(v, q.value);
    public static Quaternion Inverse(Quaternion q) => new(N.Quaternion.Inverse(q.value));
    public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0, 1)));
}

public static class Vector3Extensions
{
    extension(Vector3)
    {
        // There is no maxSpeed limit or overshoot check, both of which Unity's SmoothDamp applies.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float omega = 2 / smoothTime, dt = Time.deltaTime, decay = MathF.Exp(-omega * dt);
            Vector3 offset = current - target, drift = currentVelocity + offset * omega;
            currentVelocity = (currentVelocity - drift * (omega * dt)) * decay;
            return target + (offset + drift * dt) * decay;
        }
    }
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Time
{
    public static float deltaTime;
}

public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static KeyCode? keyDown;

    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => keyDown == key;
}

public static class Cursor
{
    public static bool visible;
    public static CursorLockMode lockState;
}

public class Camera : Component
{
    public static Camera main;

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        // Assumes a fixed 1920 by 1080 screen with a 60 degree vertical view, where Unity reads
        // the camera and screen settings.
        var pixels = 540 / MathF.Tan(MathF.PI / 6) / p.Z;
        return new Vector3(960 + p.X * pixels, 540 + p.Y * pixels, p.Z);
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class UnityEvent
{
    Action calls;

    public void AddListener(Action call) => calls += call;
    public void Invoke() => calls?.Invoke();
}

public static class Engine
{
    static HashSet<MonoBehaviour> started = new();

    public static void Reset()
    {
        GameObject.scene.Clear();
        Input.axes.Clear();
        Cursor.lockState = CursorLockMode.None;
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        // Only each object's own activeSelf counts, so a child of an inactive object still runs,
        // unlike Unity, which uses activeInHierarchy.
        var live = GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        live.Where(started.Add).ToList().ForEach(b => Call(b, "Start"));
        live.ForEach(b => Call(b, "Update"));
        live.ForEach(b => Call(b, "LateUpdate"));
        Input.keyDown = null;
    }

    /// <summary>
    /// Only non-public methods are found, so a public Start or Update is never called, while Unity
    /// calls either.
    /// </summary>
    internal static void Call(object target, string method) => target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(target, null);
}
