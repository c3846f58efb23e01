// Stand-in for Unity's built-in components (camera, canvas, sprites, 2D colliders and bodies,
// audio): the fields the scripts use. Engine.cs moves the bodies and draws with the camera.
using System;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
    public static Camera current { get; internal set; }
    public float orthographicSize { get; set; } = 5;
    public Color backgroundColor { get; set; }
}

public class Canvas : Behaviour { public Camera worldCamera { get; set; } }

public class Sprite : Object { }

public class SpriteRenderer : Component
{
    public Sprite sprite { get; set; }
    public Vector2 size { get; set; } = new(1, 1);
}

/// <summary>Every collider is an upright box, placed at its object's position.</summary>
public abstract class Collider2D : Behaviour
{
    public bool isTrigger { get; set; }
    internal abstract (Vector2 min, Vector2 max) Box { get; }

    protected (Vector2, Vector2) Around(params Vector2[] points)
    {
        Vector2 p = transform.position;
        return (new(p.x + points.Min(q => q.x), p.y + points.Min(q => q.y)), new(p.x + points.Max(q => q.x), p.y + points.Max(q => q.y)));
    }
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = new(1, 1);
    public Vector2 offset { get; set; }
    internal override (Vector2, Vector2) Box => Around(offset + size * -0.5f, offset + size * 0.5f);
}

public class PolygonCollider2D : Collider2D
{
    public Vector2[] points { get; set; }
    internal override (Vector2, Vector2) Box => Around(points);
}

public class EdgeCollider2D : Collider2D
{
    public Vector2[] points { get; set; }
    internal override (Vector2, Vector2) Box => Around(points);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity { get; set; }
    public float mass { get; set; } = 1;
    public float gravityScale { get; set; } = 1;

    /// <summary>A force given over one 0.02 s physics step.</summary>
    public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
}

/// <summary>What a body hit: the other collider and its object.</summary>
public class Collision2D
{
    public Collider2D collider { get; internal set; }
    public GameObject gameObject => collider.gameObject;
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip { get; set; }
    public bool loop { get; set; }
    public float volume { get; set; } = 1;
    public void Play() => Console.WriteLine($"[audio] play {clip?.name}, loop {loop}, volume {volume}");
}
