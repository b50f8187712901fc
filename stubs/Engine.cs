// Stand-in for the Unity engine: what the scripts call, and Engine.Frame, a frame as in Unity.
using System.Collections;
using System.Reflection;
using System.Text;
using StbImageSharp;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<MonoBehaviour> behaviours = new();
    static readonly List<IEnumerator> routines = new();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        foreach (var behaviour in behaviours.ToArray())
            if (behaviour.enabled && !behaviour.started)
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine) Run(routine);
            }
        foreach (var behaviour in behaviours.ToArray())
            if (behaviour.enabled) Call(behaviour, "Update");
        DG.Tweening.Tweener.Advance();
        // A coroutine that yielded a WWW waits until its download is done.
        foreach (var routine in routines.ToArray())
            if (!(routine.Current is WWW www && !www.isDone) && !routine.MoveNext()) routines.Remove(routine);
    }

    public static bool RunUntil(Func<bool> done)
    {
        for (int frames = 500; frames > 0 && !done(); frames--, Thread.Sleep(10)) Frame(0.02f);
        return done();
    }

    public static void Reset()
    {
        behaviours.Clear();
        routines.Clear();
        DG.Tweening.Tweener.Active.Clear();
    }

    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add(routine);
    }

    /// <summary>
    /// Only non-public instance methods are found, so a public Awake, Start or Update is never
    /// called in this stub, unlike Unity, which calls them whatever their access.
    /// </summary>
    internal static object Call(MonoBehaviour behaviour, string method) => behaviour.GetType()
        .GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
        ?.Invoke(behaviour, null);
}

public class GameObject
{
    public string name;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        if (component is MonoBehaviour behaviour)
        {
            Engine.behaviours.Add(behaviour);
            Engine.Call(behaviour, "Awake");
        }
        return component;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>()
        .Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);

    public void StartCoroutine(string methodName) => Engine.Run((IEnumerator)Engine.Call(this, methodName));
}

public class Collider : Behaviour { }

public class BoxCollider : Collider { }

public class CanvasGroup : Component
{
    public float alpha = 1f;
}

// position and eulerAngles are the world's; localScale is relative to the parent.
public class Transform : Component
{
    internal readonly List<Transform> children = new();
    Transform parentTransform;
    /// <summary>
    /// position is stored apart from the parent's, so moving a parent leaves its children where
    /// they are, unlike Unity, where children follow.
    /// </summary>
    public Vector3 position, eulerAngles, localScale = new(1, 1, 1);

    // As in Unity, a new parent keeps the world scale.
    public Transform parent
    {
        get => parentTransform;
        set
        {
            var (scale, parentScale) = (lossyScale, value == null ? new(1, 1, 1) : value.lossyScale);
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
        }
    }

    public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Matches only a direct child's exact name; Unity's Find also takes a path of names separated
    /// by slashes.
    /// </summary>
    public Transform Find(string name) => children.Find(child => child.gameObject.name == name);
}

public record struct Vector3(float x, float y, float z)
{
    public static float Distance(Vector3 a, Vector3 b) =>
        MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Time
{
    public static float deltaTime;
}

public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

public static class Application
{
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    public static string identifier = "com.example.game";

    // There is no browser: the URL is printed.
    public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
}

public class SerializeField : Attribute { }

public class Texture
{
    public int width, height;
}

public class WWW
{
    // Set by the host.
    public static HttpClient client = new();
    readonly Task<byte[]> download;

    public WWW(string url) => download = client.GetByteArrayAsync(url);

    public bool isDone => download.IsCompleted;
    public float progress => isDone ? 1f : 0f;
    public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;
    public string text => Encoding.UTF8.GetString(download.Result);

    public Texture texture
    {
        get
        {
            var image = ImageResult.FromMemory(download.Result);
            return new Texture { width = image.Width, height = image.Height };
        }
    }
}
