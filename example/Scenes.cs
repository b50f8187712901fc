using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The host's part: each scene built as a scene file would, in an empty world.
public static class Scenes
{
    // Five groups of a sequenced patch, its small "Parent" and its "Exit".
    public static PatchEnabler Patches()
    {
        var patches = New<PatchEnabler>();
        patches.TargetScale = new Vector3(2, 2, 2);
        patches.SequencedObjects = Enumerable.Range(0, 5).Select(i =>
        {
            var group = new GameObject("Patches " + i).transform;
            Child(group, "Parent").transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            Child(group, "Exit");
            return Child(group, "Patch");
        }).ToArray();
        return patches;
    }

    // Two slots a side, the first side's first along the road, and four fences; with childsOnly, planks.
    public static PlacingFences Fences(StartingSide firstSide, bool childsOnly)
    {
        var fences = New<PlacingFences>();
        (fences.FirstSide, fences.TweenChildsOnly, fences.MovementDuration, fences.ObejctWidth) = (firstSide, childsOnly, 0.5f, 1.5f);
        fences.RefrenceObject = new GameObject("Player").transform;
        fences.LeftArray = Row(-1, firstSide == StartingSide.Left ? 0 : 4, 2, childsOnly);
        fences.RightArray = Row(1, firstSide == StartingSide.Left ? 4 : 0, 2, childsOnly);
        fences.ObjectsToPlace = Row(0, -10, 4, childsOnly);
        (fences.MidWayEvent, fences.EndEvent) = (new UnityEvent(), new UnityEvent());
        fences.MidWayEvent.AddListener(() => Debug.Log("MidWayEvent"));
        fences.EndEvent.AddListener(() => Debug.Log("EndEvent"));
        return fences;
    }

    // The player walks along the road at one unit a second.
    public static void Walk(PlacingFences fences, float toZ)
    {
        for (var player = fences.RefrenceObject; player.position.z < toZ; Engine.Frame(0.25f)) player.position.z += 0.25f;
    }

    // What flies and lands: the items themselves or, with childsOnly, their planks.
    public static Transform[] Parts(IEnumerable<GameObject> items, bool childsOnly) =>
        items.SelectMany(item => item.transform.GetComponentsInChildren<Transform>().Skip(childsOnly ? 1 : 0)).ToArray();

    public static PromoIcon2 Icon()
    {
        var icon = New<CanvasGroup>().gameObject.AddComponent<PromoIcon2>();
        icon.promoImage = icon.gameObject.AddComponent<RawImage>();
        Application.identifier = "com.example.patches";
        return icon;
    }

    public static PromoServer PromoServer()
    {
        var server = new PromoServer();
        WWW.client = new(new SocketsHttpHandler
        {
            ConnectCallback = (_, _) => new(new TcpClient("127.0.0.1", server.Port).GetStream()),
            SslOptions = { RemoteCertificateValidationCallback = (_, cert, _, _) => cert.Equals(server.Certificate) }
        });
        return server;
    }

    static T New<T>() where T : Component, new()
    {
        Engine.Reset();
        new GameObject("GameManager").AddComponent<GameManager>();
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    // Items every two units after firstZ, at x, turned by x, in a row that scales them.
    static GameObject[] Row(float x, float firstZ, int count, bool planks)
    {
        var row = new GameObject("Row").transform;
        row.localScale = new Vector3(1, 2 + x, 1);
        return Enumerable.Range(0, count).Select(i =>
        {
            var item = Child(row, "Item", new(x, 0, firstZ += 2));
            (item.transform.eulerAngles, item.transform.localScale) = (new(0, 90 * x, 0), new(1.5f, 1, 1));
            for (int c = 0; planks && c < 3; c++) Child(item.transform, "Plank", new(x, c, firstZ));
            return item;
        }).ToArray();
    }

    // Every object in these scenes has a collider.
    static GameObject Child(Transform parent, string name, Vector3 position = default)
    {
        var child = new GameObject(name);
        (child.transform.parent, child.transform.position) = (parent, position);
        child.AddComponent<BoxCollider>();
        return child;
    }
}
