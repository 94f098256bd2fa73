// Stand-in for the Unity engine's player loop, scene loading, time, input and saved settings,
// which are not on this machine. The example host hands it the build list and a scene builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  /// <summary>The frames and scenes that Unity runs; the host calls it.</summary>
  public static class Engine
  {
    internal class Routine { public MonoBehaviour owner; public IEnumerator body; public string name; public int frame; public double until; }

    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Routine> routines = new List<Routine>();
    internal static bool building, quit;
    internal static int level, frame;
    internal static int? pending;
    internal static AsyncOperation loading;
    internal static double time, realtime;
    internal static float delta;
    internal static KeyCode? keyUp;
    internal static string[] levels;
    internal static Action<int> build;

    /// <summary>Destroys every object, builds scene n and awakes what is active.</summary>
    internal static void Load(int n)
    {
      foreach (GameObject go in objects.ToArray()) go.Kill();
      routines.Clear();
      level = n;
      pending = null;
      loading = null;
      Console.WriteLine("scene: " + levels[n]);
      building = true;
      build(n);
      building = false;
      foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Wake(go);
    }

    internal static void Wake(GameObject go)
    {
      if (!go.activeInHierarchy) return;
      foreach (Component c in go.components.ToArray())
        if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
      foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
    }

    /// <summary>One frame: a pending scene switch, Start, Update, coroutines, LateUpdate.</summary>
    internal static void Frame(float seconds)
    {
      if (loading != null && (loading.progress += 0.25f) >= 1) { loading.isDone = true; pending = loading.level; }
      if (pending != null) Load(pending.Value);
      frame++;
      delta = seconds * Time.timeScale;
      time += delta;
      realtime += seconds;
      List<Behaviour> live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
      List<Behaviour> fresh = live.Where(b => !b.started).ToList();
      foreach (Behaviour b in fresh)
        if (Live(b)) { b.started = true; Call(b, "Start"); }
      // Sounds set to play on awake start when the scene's first frame runs, after Start.
      foreach (AudioSource a in fresh.OfType<AudioSource>()) if (a.playOnAwake) a.Play();
      foreach (Behaviour b in live) if (Live(b)) Call(b, "Update");
      routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
      foreach (Routine r in routines.ToArray())
        if (routines.Contains(r) && r.frame < frame && time >= r.until) Step(r);
      foreach (Behaviour b in live) if (Live(b)) Call(b, "LateUpdate");
      keyUp = null;
    }

    static bool Live(Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

    internal static void Run(MonoBehaviour owner, IEnumerator body, string name)
    {
      Routine r = new Routine { owner = owner, body = body, name = name };
      routines.Add(r);
      Step(r);
    }

    /// <summary>Runs a coroutine to its next yield; WaitForSeconds counts scaled time.</summary>
    static void Step(Routine r)
    {
      try
      {
        if (!r.body.MoveNext()) { routines.Remove(r); return; }
        WaitForSeconds wait = r.body.Current as WaitForSeconds;
        r.until = wait == null ? 0 : time + wait.seconds;
        r.frame = frame;
      }
      catch (Exception e) { routines.Remove(r); Console.WriteLine(e); }
    }

    internal static MethodInfo Method(object target, string name)
    {
      return target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    }

    /// <summary>A method with no parameter is called without the value.</summary>
    internal static object Invoke(object target, MethodInfo m, object value)
    {
      return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
    }

    /// <summary>Calls a callback by name, public or not; an exception is printed and the frame goes on.</summary>
    internal static bool Call(object target, string name, object value = null)
    {
      MethodInfo m = Method(target, name);
      if (m == null) return false;
      try { Invoke(target, m, value); }
      catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
      return true;
    }
  }

  public static class Time
  {
    public static float timeScale = 1;
    public static float time { get { return (float)Engine.time; } }
    public static float deltaTime { get { return Engine.delta; } }
  }

  /// <summary>
  /// Only Escape is defined here, unlike Unity's KeyCode, which lists every key.
  /// </summary>
  public enum KeyCode { Escape }

  public static class Input
  {
    public static bool GetKeyUp(KeyCode key) { return Engine.keyUp == key; }
  }

  public class AsyncOperation
  {
    public float progress;
    public bool isDone;
    internal int level;
  }

  public static class Application
  {
    public static int loadedLevel { get { return Engine.level; } }
    public static string loadedLevelName { get { return Engine.levels[Engine.level]; } }
    public static void LoadLevel(int index) { Engine.pending = index; }
    public static void LoadLevel(string name) { LoadLevel(Index(name)); }
    /// <summary>
    /// Loading takes four frames here, because Engine.Frame adds 0.25 to progress each frame and
    /// switches scenes at 1. In Unity, progress follows the real load.
    /// </summary>
    public static AsyncOperation LoadLevelAsync(string name) { return Engine.loading = new AsyncOperation { level = Index(name) }; }
    /// <summary>
    /// This only prints the address, unlike Unity, which opens it.
    /// </summary>
    public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
    public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
    static int Index(string name) { return Array.FindIndex(Engine.levels, l => string.Equals(l, name, StringComparison.OrdinalIgnoreCase)); }
  }

  /// <summary>Saved settings, kept in a plain text file (PLAYERPREFS, else playerprefs.txt).</summary>
  public static class PlayerPrefs
  {
    static Dictionary<string, string> values;
    static string loadedFrom;

    static Dictionary<string, string> Values
    {
      get
      {
        string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        if (path != loadedFrom)
        {
          loadedFrom = path;
          values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }
        return values;
      }
    }

    static double Get(string key) { string v; return Values.TryGetValue(key, out v) ? double.Parse(v, CultureInfo.InvariantCulture) : 0; }

    static void Set(string key, object value)
    {
      Values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
      File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "=" + p.Value));
    }

    public static bool HasKey(string key) { return Values.ContainsKey(key); }
    public static int GetInt(string key) { return (int)Get(key); }
    public static float GetFloat(string key) { return (float)Get(key); }
    public static void SetInt(string key, int value) { Set(key, value); }
    public static void SetFloat(string key, float value) { Set(key, value); }
  }
}
