// Stands in for the Unity engine, which can't run here: only the members that the scripts and the
// example call, each doing its real work, and the engine's frame (Engine.Frame).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 down => new Vector2(0, -1);
    public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
}

public record struct LayerMask(int value)
{
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask(value);
}

public record struct Bounds(Vector2 center, Vector2 size);

public enum KeyCode { Space, UpArrow, DownArrow }

public static class Time
{
    public static float deltaTime, timeScale = 1;
}

public static class Input
{
    // Keys pressed or let go on this frame only: the example fills them, the frame clears them.
    public static HashSet<KeyCode> down = new(), up = new();

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
}

public static class Random
{
    private static System.Random random = new();

    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

public class Object
{
    // The copy keeps the prefab's world position, so the parent changes nothing here.
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Component
    {
        GameObject copy = (GameObject)original.gameObject.MemberwiseClone();
        copy.components = copy.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        copy.components.ForEach(c => c.gameObject = copy);
        Engine.objects.Add(copy);
        return copy.GetComponent<T>();
    }

    public static void Destroy(GameObject gameObject) => Engine.objects.Remove(gameObject);
}

public class GameObject : Object
{
    public int layer;
    public List<Component> components = new();

    public GameObject() => AddComponent<Transform>();

    public Transform transform => GetComponent<Transform>();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector2 position;

    public void Translate(Vector2 translation) => position += translation;
}

public class MonoBehaviour : Component
{
}

public class Sprite : Object
{
    public string name;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class BoxCollider2D : Component
{
    public Vector2 size;
    public bool isTrigger;

    public Bounds bounds => new Bounds(transform.position, size);
}

public record struct RaycastHit2D(BoxCollider2D collider);

public static class Physics2D
{
    // The nearest collider, on a layer in the mask, that the box meets when swept along direction.
    public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
    {
        return new RaycastHit2D(Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)
            .Select(c => (c, at: Enter(origin, size, direction, c))).Where(h => h.at <= distance).OrderBy(h => h.at).FirstOrDefault().c);
    }

    // A falling body that overlaps a solid collider lands on its top.
    internal static void Simulate(float step)
    {
        foreach (Rigidbody2D body in Engine.objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
        {
            body.velocity.y -= 9.81f * step;
            body.transform.position += body.velocity * step;
            BoxCollider2D own = body.GetComponent<BoxCollider2D>();
            foreach (BoxCollider2D c in Colliders().Where(c => c != own && !c.isTrigger && body.velocity.y <= 0 && Enter(own.bounds.center, own.size, Vector2.down, c) == 0))
            {
                body.transform.position.y = c.bounds.center.y + (own.size.y + c.size.y) / 2;
                body.velocity.y = 0;
            }
        }
    }

    private static IEnumerable<BoxCollider2D> Colliders() => Engine.objects.Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null);

    // How far the box moves along direction before it overlaps c: 0 if it does already, infinity if never.
    private static float Enter(Vector2 origin, Vector2 size, Vector2 direction, BoxCollider2D c)
    {
        (float x0, float x1) = Span(origin.x, direction.x, c.bounds.center.x, (size.x + c.size.x) / 2);
        (float y0, float y1) = Span(origin.y, direction.y, c.bounds.center.y, (size.y + c.size.y) / 2);
        float enter = Math.Max(0, Math.Max(x0, y0));
        return enter <= Math.Min(x1, y1) ? enter : float.PositiveInfinity;
    }

    // The travel over which the centres are within half the two sizes on one axis (infinite if still).
    private static (float, float) Span(float origin, float direction, float center, float half)
    {
        float a = (center - half - origin) / direction, b = (center + half - origin) / direction;
        return (Math.Min(a, b), Math.Max(a, b));
    }
}

// The engine's part of a frame.
public static class Engine
{
    public static List<GameObject> objects = new();
    private static HashSet<MonoBehaviour> started = new();

    public static void Frame()
    {
        List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        // Start and Update are private in the scripts, so they are found by name.
        behaviours.Where(started.Add).ToList().ForEach(b => Call(b, "Start"));
        Time.deltaTime = Time.timeScale / 60;
        behaviours.ForEach(b => Call(b, "Update"));
        Physics2D.Simulate(Time.deltaTime);
        Input.down.Clear();
        Input.up.Clear();
    }

    private static void Call(MonoBehaviour behaviour, string name) =>
        behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(behaviour, null);
}
