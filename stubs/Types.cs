// Plain stand-in for the Unity engine, not Unity: values, physics, input, camera and audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public record struct Vector3(float x, float y, float z = 0f)
{
    public static Vector3 up => new Vector3(0, 1);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

// A turn about z in degrees: the only turn a 2D scene makes.
public struct Quaternion
{
    internal float angle;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => Euler(0, 0, MathF.Atan2(-upwards.x, upwards.y) * 180 / MathF.PI);

    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        float radians = rotation.angle * MathF.PI / 180, cos = MathF.Cos(radians), sin = MathF.Sin(radians);
        return new Vector3(point.x * cos - point.y * sin, point.x * sin + point.y * cos, point.z);
    }
}

public record struct Color(float r, float g, float b, float a = 1f)
{
    public static Color white => new Color(1, 1, 1);
    public static Color black => new Color(0, 0, 0);
}

public static class Time
{
    public static float time;
    public static float deltaTime;
    public static float timeScale = 1f;
}

public enum KeyCode { Escape }

// The host sets the axes, the mouse and what is pressed; a press lasts one frame.
public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<string> pressed = new();
    public static Vector3 mousePosition;

    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
}

public static class Random
{
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)System.Random.Shared.NextDouble() * (maxInclusive - minInclusive);
}

// Quit ends the host's run, never the process.
public static class Application
{
    public static bool hasQuit;

    public static void Quit() => hasQuit = true;
}

public enum ForceMode2D { Force }

// Mass 1, no gravity: each physics step slows the body by its drag and moves it by its velocity.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float drag;

    public void AddForce(Vector2 force, ForceMode2D mode) => velocity = (Vector3)velocity + force * Time.deltaTime;
}

// An axis-aligned box trigger of the size the host sets.
public class Collider2D : Component
{
    public Vector2 size = new Vector2(1, 1);

    internal bool Overlaps(Collider2D other)
    {
        Vector3 a = transform.position, b = other.transform.position;
        return (GetComponent<Rigidbody2D>() != null || other.GetComponent<Rigidbody2D>() != null)
            && MathF.Abs(a.x - b.x) * 2 < size.x + other.size.x && MathF.Abs(a.y - b.y) * 2 < size.y + other.size.y;
    }

    internal void Enter(Collider2D other)
    {
        gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("OnTriggerEnter2D", other));
    }
}

// Orthographic: 60 pixels a world unit, the camera at the centre of an 800 x 600 screen.
public class Camera : Component
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(400, 300) + (position - transform.position) * 60;
}

public class SpriteRenderer : Component
{
    public Color color = Color.white;
}

public class AudioSource : Component
{
    public bool isPlaying;

    public void Pause() => isPlaying = false;
    public void UnPause() => isPlaying = true;
}

public class SerializeField : Attribute
{
}

public class Tooltip(string tooltip) : Attribute
{
    public readonly string tooltip = tooltip;
}
