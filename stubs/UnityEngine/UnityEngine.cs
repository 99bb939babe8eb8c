// Stand-in for the Unity engine: what the scripts call, and the frame loop that the host drives.
using System.Collections;
using System.Reflection;
using System.Text.Json;
using static UnityEngine.Engine;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a is null || b is null ? !a && !b : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// The copy is always active, while Unity keeps the original's active state. Fields are copied
    /// shallowly, so a reference to the original's own objects still points at the original, where
    /// Unity would remap it to the copy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (var c in original.components.Skip(1)) {
            var clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            if (clone is MonoBehaviour m) { m.awoken = m.started = false; }
            copy.components.Add(clone);
        }
        copy.Wake();
        return copy;
    }

    /// <summary>
    /// Takes effect at once, whereas Unity destroys at the end of the frame. Components get
    /// OnDestroy but no OnDisable, unlike Unity, which sends both.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject g) {
            g.components.ToList().ForEach(Destroy);
            objects.Remove(g);
        }
        if (obj is Component component) {
            component.Send("OnDestroy");
            component.gameObject.components.Remove(component);
            coroutines.RemoveAll(r => r.owner == component);
        }
        obj.destroyed = true;
    }

    public static void Destroy(Object obj, float t) => delayed.Add((Time.time + t, obj));
}

public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        objects.Add(this);
    }

    internal List<MonoBehaviour> Behaviours => components.OfType<MonoBehaviour>().ToList();
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        if (activeSelf && c is MonoBehaviour m) { m.Wake(); }
        return c;
    }

    public void SetActive(bool value)
    {
        if (value == activeSelf) { return; }
        if (!value) {
            foreach (var m in Behaviours.Where(m => m.enabled)) { m.Send("OnDisable"); }
            coroutines.RemoveAll(r => r.owner.gameObject == this);
        }
        activeSelf = value;
        if (value) { Wake(); }
    }

    internal void Wake() => Behaviours.ForEach(m => m.Wake());
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal void Send(string message, params object[] args)
    {
        if (this && gameObject.activeSelf && Member(GetType(), message) is MethodInfo method) {
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

public class Behaviour : Component
{
    public bool enabled
    {
        get;
        set {
            bool changed = field != value;
            field = value;
            if (changed && gameObject.activeSelf) { Send(value ? "OnEnable" : "OnDisable"); }
        }
    } = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { owner = this, routine = routine };
        coroutines.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }

    public void StopCoroutine(Coroutine routine) => coroutines.Remove(routine);

    internal void Wake()
    {
        if (!awoken) {
            awoken = true;
            Send("Awake");
        }
        if (enabled) { Send("OnEnable"); }
    }
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float wake;

    internal void Step()
    {
        // Only WaitForSeconds delays. Any other yielded value, a nested IEnumerator included,
        // waits a single frame, whereas Unity runs a nested routine to its end first.
        if (routine.MoveNext()) { wake = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0); }
        else { coroutines.Remove(this); }
    }
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.Euler(0, 0, 0);
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Vector3 localEulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
}

public class Renderer : Component
{
    public bool enabled = true;
}

public class SpriteRenderer : Renderer
{
    public Color color = Color.white;
}

public class Sprite : Object
{
}

public class SerializeField : Attribute
{
}

public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<Coroutine> coroutines = new();
    internal static List<(float at, Object target)> delayed = new();
    static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new();
    static float fixedTime;

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) {
            Step();
        }
        Run("Update");
        foreach (var c in coroutines.ToList()) {
            if (coroutines.Contains(c) && c.wake <= Time.time) { c.Step(); }
        }
        foreach (var d in delayed.Where(d => d.at <= Time.time).ToList()) {
            delayed.Remove(d);
            Object.Destroy(d.target);
        }
        Input.pressed.Clear();
    }

    public static void Set(Object target, string field, object value) => ((FieldInfo)Member(target.GetType(), field)).SetValue(target, value);

    internal static MemberInfo Member(Type type, string name) => type == null ? null
        : type.GetMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault() ?? Member(type.BaseType, name);

    internal static List<T> Live<T>() => objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>())
        .Where(c => c is not Behaviour b || b.enabled).ToList();

    internal static List<CircleCollider2D> Colliders() => Live<CircleCollider2D>().Where(c => c.body == null || c.body.simulated).ToList();

    static void Run(string message)
    {
        foreach (var b in Live<MonoBehaviour>().Where(b => !b.started)) {
            b.started = true;
            b.Send("Start");
        }
        foreach (var b in Live<MonoBehaviour>().Where(b => b.started)) { b.Send(message); }
    }

    static void Step()
    {
        Run("FixedUpdate");
        foreach (var body in Live<Rigidbody2D>().Where(body => body.simulated)) { body.Step(); }
        var colliders = Colliders();
        // Only circles that overlap in x and y are paired. Solid colliders pass through each
        // other, and OnCollisionStay2D and OnCollisionExit2D are never sent, unlike in Unity.
        var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b))).Where(p => (p.a.body || p.b.body)
            && ((Vector2)(p.a.transform.position - p.b.transform.position)).magnitude < p.a.radius + p.b.radius).ToHashSet();
        foreach (var (a, b) in now) {
            bool trigger = a.isTrigger || b.isTrigger, fresh = !touching.Contains((a, b));
            foreach (var (self, other) in new[] { (a, b), (b, a) }) {
                if (trigger && fresh) { Tell(self, "OnTriggerEnter2D", other); }
                if (trigger) { Tell(self, "OnTriggerStay2D", other); }
                if (!trigger && fresh) { Tell(self, "OnCollisionEnter2D", new Collision2D { collider = other }); }
            }
        }
        foreach (var (a, b) in touching.Except(now).Where(pair => pair.Item1.isTrigger || pair.Item2.isTrigger)) {
            Tell(a, "OnTriggerExit2D", b);
            Tell(b, "OnTriggerExit2D", a);
        }
        touching = now;
    }

    static void Tell(Component self, string message, object arg)
    {
        self.gameObject.Behaviours.ForEach(m => m.Send(message, arg));
    }
}

public static class Time
{
    public static float timeScale = 1, deltaTime, fixedDeltaTime = 0.02f, time;
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static HashSet<string> pressed = new();
    public static void Press(string key) => pressed.Add(key);
    public static bool GetKeyDown(string name) => pressed.Contains(name);
}

public static class Screen
{
    /// <summary>
    /// Fixed at 1280 by 720, whereas Unity reports the current window or screen size.
    /// </summary>
    public const int width = 1280, height = 720;
}

public static class Application
{
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    /// <summary>
    /// Prints a line instead of drawing in the Scene view; the tests read this text.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) => Console.WriteLine($"DrawRay {start} {dir} {color}");
}

public static class Gizmos
{
    public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"DrawLine {from} {to}");
}

public static class PlayerPrefs
{
    static string file = "PlayerPrefs.txt";
    static Dictionary<string, float> values;

    public static string path { set { file = value; values = null; } }

    static Dictionary<string, float> Values => values ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(file)) : new();
    public static float GetFloat(string key, float defaultValue) => Values.GetValueOrDefault(key, defaultValue);
    public static void SetFloat(string key, float value) => Values[key] = value;
    public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Values));
}

public static class Random
{
    static System.Random random = new();
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * (random.Next(1 << 24) / (float)((1 << 24) - 1));
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public enum ForceMode2D { Force, Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity;
    public bool simulated = true;
    Vector2 force;
    float torque;

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
    {
        if (mode == ForceMode2D.Impulse) { velocity += force; }
        else { this.force += force; }
    }

    public void AddRelativeForce(Vector2 relativeForce) => AddForce(transform.rotation * relativeForce);
    public void AddTorque(float torque) => this.torque += torque;

    /// <summary>
    /// No gravity, mass or drag, so force acts as mass 1 and a body keeps its velocity. Unity's
    /// default Rigidbody2D falls under gravity.
    /// </summary>
    internal void Step()
    {
        float dt = Time.fixedDeltaTime;
        velocity += force * dt;
        angularVelocity += torque / Mathf.Deg2Rad * dt;
        (force, torque) = (Vector2.zero, 0);
        transform.position += (Vector3)(velocity * dt);
        transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
    }
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    internal Rigidbody2D body => GetComponent<Rigidbody2D>();
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
}

public class Collision2D
{
    public Collider2D collider;
}

public struct RaycastHit2D
{
    public Vector2 point;
}

public static class Physics2D
{
    public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
    {
        var hits = new List<(float t, RaycastHit2D hit)>();
        Vector2 d = end - start;
        foreach (var c in Colliders()) {
            Vector2 f = start - (Vector2)c.transform.position;
            float a = Vector2.Dot(d, d), b = Vector2.Dot(f, d), inside = Vector2.Dot(f, f) - c.radius * c.radius;
            float t = inside <= 0 ? 0 : (-b - MathF.Sqrt(b * b - a * inside)) / a;
            if (t >= 0 && t <= 1) { hits.Add((t, new RaycastHit2D { point = start + d * t })); }
        }
        return hits.OrderBy(h => h.t).Select(h => h.hit).ToArray();
    }
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    /// <summary>
    /// The first live camera is taken, whereas Unity looks for the one tagged MainCamera.
    /// </summary>
    public static Camera main => Live<Camera>().FirstOrDefault();

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float unit = 2 * orthographicSize / Screen.height;
        return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
    }

    public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
}

public record struct Vector2(float x, float y)
{
    public static Vector2 up => new(0, 1);
    public static Vector2 zero => new(0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    public static float SignedAngle(Vector2 from, Vector2 to) => MathF.Atan2(from.x * to.y - from.y * to.x, Dot(from, to)) / Mathf.Deg2Rad;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 up => new(0, 1, 0);
    float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = (target - current).magnitude;
        return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    System.Numerics.Quaternion value;

    public static Quaternion Euler(float x, float y, float z)
        => new() { value = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new() { value = a.value * b.value };

    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        var turned = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z), rotation.value);
        return new Vector3(turned.X, turned.Y, turned.Z);
    }
}

public record struct Rect(float x, float y, float width, float height)
{
    public float xMin => x;
    public float xMax => x + width;
    public float yMin => y;
    public float yMax => y + height;
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color red => new(1, 0, 0, 1);
    public static Color green => new(0, 1, 0, 1);
    public static Color white => new(1, 1, 1, 1);
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180;
    public static float Floor(float f) => MathF.Floor(f);
    public static float Abs(float f) => MathF.Abs(f);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Sin(float f) => MathF.Sin(f);
}
