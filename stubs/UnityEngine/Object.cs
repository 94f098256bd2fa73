// Stand-in for the Unity engine (UnityEngine), which is not on this machine: objects, components
// and transforms, with only the members that the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    string objectName;
    internal bool destroyed;

    public virtual string name { get { return objectName; } set { objectName = value; } }

    /// <summary>
    /// Destroy works at once here and only on a GameObject, because any other object fails the
    /// cast. Unity delays destruction until after the current Update loop and can also remove a
    /// single component.
    /// </summary>
    public static void Destroy(Object obj)
    {
      ((GameObject)obj).Kill();
    }

    /// <summary>The components of type T on active objects.</summary>
    public static T[] FindObjectsOfType<T>() where T : Object
    {
      return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    // As in Unity, a destroyed object compares equal to null.
    static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
    public static bool operator ==(Object a, Object b) { return Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return base.Equals(o); }
    public override int GetHashCode() { return base.GetHashCode(); }
  }

  public class GameObject : Object
  {
    internal List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; }
    public Transform transform;

    public GameObject(string name)
    {
      this.name = name;
      activeSelf = true;
      transform = AddComponent<Transform>();
      Engine.objects.Add(this);
    }

    public bool activeInHierarchy { get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    /// <summary>Activating an object awakes the components that have not been awake yet.</summary>
    public void SetActive(bool value)
    {
      activeSelf = value;
      if (value && !Engine.building) Engine.Wake(this);
    }

    /// <summary>
    /// Here Awake waits until Engine wakes the object, at scene load or on SetActive(true). Unity
    /// calls it inside AddComponent when the object is active.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
      T component = new T();
      component.gameObject = this;
      components.Add(component);
      return component;
    }

    public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

    public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

    /// <summary>Self first, then the children in order; inactive objects are passed over.</summary>
    public T[] GetComponentsInChildren<T>() where T : Component
    {
      if (!activeInHierarchy) return new T[0];
      return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public void SendMessage(string methodName, object value = null)
    {
      bool received = false;
      foreach (Component c in components.ToArray()) received |= Engine.Call(c, methodName, value);
      if (!received) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

    public Animation animation { get { return GetComponent<Animation>(); } }
    public Collider collider { get { return GetComponent<Collider>(); } }
    public GUIText guiText { get { return GetComponent<GUIText>(); } }

    internal void Kill()
    {
      if (destroyed) return;
      destroyed = true;
      foreach (Component c in components) c.destroyed = true;
      foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
      if (transform.parent != null) transform.parent.children.Remove(transform);
      Engine.objects.Remove(this);
    }
  }

  public class Component : Object
  {
    internal bool awoken, started;
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
    public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine, null); }

    /// <summary>Only coroutines started by name can be stopped by name.</summary>
    public void StartCoroutine(string methodName, object value = null)
    {
      Engine.Run(this, (IEnumerator)Engine.Invoke(this, Engine.Method(this, methodName), value), methodName);
    }

    public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName); }

    public static void print(object message) { Console.WriteLine(message); }
  }

  public class Transform : Component
  {
    Transform parentTransform;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Vector3 forward = new Vector3(0, 0, 1);

    /// <summary>Setting the parent keeps the world position.</summary>
    public Transform parent
    {
      get { return parentTransform; }
      set
      {
        Vector3 world = position;
        if (parentTransform != null) parentTransform.children.Remove(this);
        parentTransform = value;
        if (value != null) value.children.Add(this);
        position = world;
      }
    }

    /// <summary>
    /// Position here is the parent's position plus the local position, with no rotation or scale.
    /// In Unity, parents' rotation and scale also apply.
    /// </summary>
    public Vector3 position
    {
      get { return parent == null ? localPosition : parent.position + localPosition; }
      set { localPosition = parent == null ? value : value - parent.position; }
    }
  }
}
