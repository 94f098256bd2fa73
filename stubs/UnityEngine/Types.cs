// Stand-in for the Unity engine's value types, physics, text, animation and sound, which are not
// on this machine: only the members that the game's scripts and the example host call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
  }

  public struct Color { public static Color red; }

  public struct Ray
  {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
  }

  public struct RaycastHit { public Transform transform; }

  public static class Mathf
  {
    public const float PI = (float)Math.PI;
    public static int RoundToInt(float f) { return (int)Math.Round(f); }
    public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
    public static int Min(int a, int b) { return Math.Min(a, b); }
    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
    public static float Floor(float f) { return (float)Math.Floor(f); }
    public static float Ceil(float f) { return (float)Math.Ceiling(f); }
  }

  /// <summary>
  /// Draws nothing in this stub; in Unity it draws a line in the Scene view.
  /// </summary>
  public static class Debug { public static void DrawRay(Vector3 start, Vector3 dir, Color color) { } }

  public class HideInInspector : Attribute { }
  public class SerializeField : Attribute { }

  public class WaitForSeconds
  {
    public float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public class Collider : Component { public bool enabled = true; }

  public class BoxCollider : Collider
  {
    public Vector3 center;
    public Vector3 size = new Vector3(1, 1, 1);
  }

  public class Rigidbody : Component { }
  public class MeshRenderer : Component { public bool enabled = true; }

  public static class Physics
  {
    /// <summary>The nearest box of an enabled collider on an active object that the ray enters within distance.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
    {
      hit = new RaycastHit();
      float nearest = distance;
      foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
      {
        if (!box.enabled) continue;
        // Unlike Unity, only BoxColliders are tested, as axis-aligned boxes: the transform's
        // rotation and scale are ignored, and the direction is not normalized, so distance counts
        // multiples of its length.
        float[] o = Axes(ray.origin), d = Axes(ray.direction), c = Axes(box.transform.position + box.center), s = Axes(box.size);
        float enter = 0, exit = nearest;
        for (int i = 0; i < 3; i++)
        {
          float t1 = (c[i] - s[i] / 2 - o[i]) / d[i], t2 = (c[i] + s[i] / 2 - o[i]) / d[i];
          if (d[i] == 0) { t2 = float.PositiveInfinity; t1 = Math.Abs(c[i] - o[i]) <= s[i] / 2 ? float.NegativeInfinity : t2; }
          enter = Math.Max(enter, Math.Min(t1, t2));
          exit = Math.Min(exit, Math.Max(t1, t2));
        }
        if (enter <= exit && enter < nearest) { nearest = enter; hit.transform = box.transform; }
      }
      return hit.transform != null;
    }

    static float[] Axes(Vector3 v) { return new[] { v.x, v.y, v.z }; }
  }

  public class TextMesh : Component { public string text; }
  public class GUIText : Component { public string text; }

  public class AnimationState { public float speed = 1, time, length = 1; }

  public class Animation : Component
  {
    Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
    public string playing;

    public AnimationState this[string clip]
    {
      get
      {
        // In this stub an unknown clip name makes a new state, where Unity's indexer gives null.
        if (!states.ContainsKey(clip)) states[clip] = new AnimationState();
        return states[clip];
      }
    }

    public void Play(string clip) { playing = clip; }
  }

  /// <summary>A blank placeholder for a sound file: a name and a length in seconds.</summary>
  public class AudioClip : Object
  {
    public float length;
    public AudioClip(string name, float length) { this.name = name; this.length = length; }
  }

  public class AudioSource : Behaviour
  {
    public AudioClip clip;
    public bool playOnAwake;
    double end = -1;

    /// <summary>A sound plays for its clip's length in unscaled time.</summary>
    public void Play() { if (clip != null) end = Engine.realtime + clip.length; }
    public bool isPlaying { get { return Engine.realtime < end; } }
  }

  public static class AudioListener { public static float volume = 1; }
}
