// Stand-in for the Unity engine: camera, mouse, scenes, and what only a renderer would read, kept as values.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// Orthographic: orthographicSize world units from the centre of the screen to its top edge.
public class Camera : Component
{
    public float orthographicSize = 5;
    public int pixelWidth = 800, pixelHeight = 600;

    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    float unitsPerPixel => 2 * orthographicSize / pixelHeight;

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        return transform.position + new Vector3((p.x - pixelWidth / 2f) * unitsPerPixel, (p.y - pixelHeight / 2f) * unitsPerPixel, p.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 d = p - transform.position;
        return new Vector3(d.x / unitsPerPixel + pixelWidth / 2f, d.y / unitsPerPixel + pixelHeight / 2f, d.z);
    }
}

// The example moves the mouse and holds its left button (0) as a player would.
public static class Input
{
    public static Vector3 mousePosition;
    public static bool mouseHeld;
    internal static bool heldLastFrame;

    public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !heldLastFrame;
    public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && heldLastFrame;
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public class Texture { }

public class Texture2D : Texture
{
    public readonly int width, height;
    readonly Color[] pixels;

    public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

    // A pixel outside the texture is left alone.
    public void SetPixel(int x, int y, Color color)
    {
        if (x >= 0 && y >= 0 && x < width && y < height)
            pixels[y * width + x] = color;
    }

    public Color GetPixel(int x, int y) => pixels[y * width + x];

    public void Apply() { } // would upload the pixels to the renderer
}

public class Material
{
    readonly Dictionary<string, float> floats = new();
    public Texture mainTexture;

    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
}

public class Renderer : Component
{
    public Material material { get; set; } = new Material();
}

public class MeshRenderer : Renderer { }

public class SpriteRenderer : Renderer { }

// No clip is played. An animation event is kept by the state that plays it (its trigger's name, or "" for the state
// entered on enable): `time` seconds after the state is entered, `function` is sent to the object's scripts.
public class Animator : Component
{
    public Dictionary<string, (float time, string function)> events = new();
    readonly Dictionary<string, bool> parameters = new();

    public void SetBool(string name, bool value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name);

    public void SetTrigger(string name)
    {
        SetBool(name, true);
        enter(name);
    }

    void OnEnable() => enter("");

    void enter(string state)
    {
        if (events.TryGetValue(state, out var e))
            Engine.after(e.time, () => gameObject.SendMessage(e.function));
    }
}

public struct Keyframe
{
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

// The keys are joined by straight lines, where Unity eases between them along their tangents.
public class AnimationCurve
{
    readonly Keyframe[] keys;

    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    public float Evaluate(float time)
    {
        if (time <= keys[0].time)
            return keys[0].value;
        for (int i = 1; i < keys.Length; i++)
            if (time <= keys[i].time)
                return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
        return keys[keys.Length - 1].value;
    }
}

// It emits nothing by itself: its particles are those set with SetParticles.
public class ParticleSystem : Component
{
    public struct Particle
    {
        public Vector3 velocity;
        public uint randomSeed;
        public float startLifetime, remainingLifetime;
    }

    public struct MinMaxCurve { public float constantMin, constantMax; }

    public class MainModule
    {
        public int maxParticles = 1000;
        public MinMaxCurve startSpeed;
    }

    public MainModule main = new MainModule();
    Particle[] particles = new Particle[0];

    public int GetParticles(Particle[] list)
    {
        int count = Math.Min(particles.Length, list.Length);
        Array.Copy(particles, list, count);
        return count;
    }

    public void SetParticles(Particle[] list, int size) => particles = list[..size];
}

public class ExecuteInEditMode : Attribute { }
