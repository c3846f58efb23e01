// Stand-in for Unity's player loop, kept plain: what the engine does each frame (script messages,
// coroutines, box-only 2D physics, drawing), for the host in play/ to drive. Not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> Objects = new();
    private static readonly List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new();
    private static HashSet<(Collider2D, Collider2D)> contacts = new();

    /// <summary>Every object of the scene, active or not.</summary>
    public static IEnumerable<GameObject> All => Objects.ToList();

    internal static List<T> Live<T>() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    /// <summary>Input.GetMouseButtonDown(0) is true in the next frame.</summary>
    public static void Tap() => Input.tapped = true;

    /// <summary>Sends a message to every active object, as the device's pause and resume do.</summary>
    public static void Broadcast(string message, object value) =>
        Objects.Where(o => o.activeInHierarchy).ToList().ForEach(o => o.SendMessage(message, value));

    /// <summary>Calls a script's method by name, private ones too; an exception is printed.</summary>
    internal static void Send(MonoBehaviour script, string message, object value)
    {
        var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value }); }
        catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
    }

    /// <summary>One frame of 1/60 s times Time.timeScale.</summary>
    public static void Frame()
    {
        Time.deltaTime = Time.timeScale / 60f;
        (Input.down, Input.tapped) = (Input.tapped, false);
        var scripts = Live<MonoBehaviour>();
        foreach (var s in scripts.Where(s => !s.awoken)) { s.awoken = true; Send(s, "Awake", null); }
        foreach (var s in scripts.Where(s => !s.started && s.enabled && s != null)) { s.started = true; Send(s, "Start", null); }
        foreach (var s in Live<MonoBehaviour>().Where(s => s.started && s.enabled)) Send(s, "Update", null);
        for (int i = 0; i < routines.Count; i++)
        {
            var (owner, routine, wait) = routines[i];
            if (routine == null || owner == null || !owner.gameObject.activeInHierarchy) routines[i] = (owner, null, 0);
            else if ((wait -= Time.deltaTime) > 0) routines[i] = (owner, routine, wait);
            else Step(i);
        }
        routines.RemoveAll(r => r.routine == null);
        Physics();
        Draw();
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        routines.Add((owner, routine, 0));
        Step(routines.Count - 1);
    }

    /// <summary>Runs a coroutine to its next yield; WaitForSeconds counts scaled time.</summary>
    private static void Step(int i)
    {
        var (owner, routine, _) = routines[i];
        bool more = false;
        try { more = routine.MoveNext(); }
        catch (Exception e) { Debug.LogError(e); }
        routines[i] = (owner, more ? routine : null, (routine.Current as WaitForSeconds)?.seconds ?? 0);
    }

    /// <summary>
    /// Bodies fall and move. A collider that starts to overlap (or touch) another sends
    /// OnTriggerEnter2D, where either is a trigger, or else OnCollisionEnter2D to both, and a body
    /// that comes down onto a solid top stays on it.
    /// </summary>
    private static void Physics()
    {
        var colliders = Live<Collider2D>();
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var body in Live<Rigidbody2D>())
        {
            var mine = body.GetComponent<Collider2D>();
            float bottom = mine?.Box.min.y ?? 0;
            body.velocity += new Vector2(0, -9.81f * body.gravityScale * Time.deltaTime);
            body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            foreach (var other in colliders.Where(c => mine != null && c.gameObject != body.gameObject))
            {
                var (a, b) = (mine.Box, other.Box);
                if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y) continue;
                bool trigger = mine.isTrigger || other.isTrigger;
                if (!trigger && body.velocity.y <= 0 && bottom >= b.max.y - 0.001f)
                {
                    body.transform.position += new Vector3(0, b.max.y - a.min.y);
                    body.velocity = new Vector2(body.velocity.x, 0);
                }
                if (now.Add((mine, other)) && !contacts.Contains((mine, other)))
                {
                    string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
                    mine.gameObject.SendMessage(message, trigger ? other : new Collision2D { collider = other });
                    other.gameObject.SendMessage(message, trigger ? mine : new Collision2D { collider = mine });
                }
            }
        }
        contacts = now;
    }

    /// <summary>The MainCamera-tagged camera sends OnWillRenderObject to each sprite in its view.</summary>
    private static void Draw()
    {
        var camera = GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
        if (camera == null) return;
        Camera.current = camera;
        float h = camera.orthographicSize, w = h * Screen.width / Screen.height;
        foreach (var sprite in Live<SpriteRenderer>())
        {
            var d = sprite.transform.position - camera.transform.position;
            if (Math.Abs(d.x) <= w && Math.Abs(d.y) <= h) sprite.gameObject.SendMessage("OnWillRenderObject");
        }
    }
}
