/*
 * A plain stand-in for the Unity engine, not the engine: the object model that the game's scripts
 * call (Object, GameObject, components, Transform), with the engine's null rules for destroyed
 * objects and a copying Instantiate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  [AttributeUsage(AttributeTargets.Field)]
  public class SerializeField : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class HideInInspector : Attribute
  {
  }

  public class Object
  {
    static int count;
    internal readonly int id = ++count;
    internal bool destroyed;
    string ownName;

    public string name
    {
      get { return this is Component c ? c.gameObject.name : ownName; }
      set { if (this is Component c) c.gameObject.name = value; else ownName = value; }
    }

    static bool IsNull(Object o)
    {
      return ReferenceEquals(o, null) || o.destroyed;
    }

    public static implicit operator bool(Object o)
    {
      return !IsNull(o);
    }

    public static bool operator ==(Object a, Object b)
    {
      return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
      return !(a == b);
    }

    public override bool Equals(object other)
    {
      return base.Equals(other);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      var source = original as GameObject ?? ((Component)(Object)original).gameObject;
      var copies = new Dictionary<Object, Object>();
      Host.building++;
      var copy = CloneTree(source, copies);
      copy.name = source.name + "(Clone)";
      foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
      {
        CopyFields((Component)pair.Key, (Component)pair.Value, copies);
      }
      Host.building--;
      // The rotation argument is ignored and the copy keeps the source's angles, while Unity
      // applies the given rotation.
      copy.transform.position = position;
      foreach (var component in copy.GetComponentsInChildren<Component>())
      {
        Host.Wake(component);
      }
      return (T)copies[original];
    }

    static GameObject CloneTree(GameObject source, Dictionary<Object, Object> copies)
    {
      var copy = new GameObject(source.name);
      copy.layer = source.layer;
      copy.tag = source.tag;
      copy.activeSelf = source.activeSelf;
      copies[source] = copy;
      copies[source.transform] = copy.transform;
      foreach (var component in source.components.Skip(1))
      {
        copies[component] = copy.AddComponent(component.GetType());
      }
      foreach (var child in source.transform.children)
      {
        CloneTree(child.gameObject, copies).transform.parent = copy.transform;
      }
      copy.transform.localPosition = source.transform.localPosition;
      copy.transform.eulerAngles = source.transform.eulerAngles;
      return copy;
    }

    // A script's public and [SerializeField] fields are copied, an engine component's fields all;
    // references into the copied hierarchy point at the copies.
    static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
    {
      for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
      {
        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          if (!(from is MonoBehaviour) || field.IsPublic || field.IsDefined(typeof(SerializeField)))
          {
            field.SetValue(to, Remap(field.GetValue(from), copies));
          }
        }
      }
    }

    static object Remap(object value, Dictionary<Object, Object> copies)
    {
      if (value is Object o)
      {
        return copies.TryGetValue(o, out var copy) ? copy : o;
      }
      if (value is Array array)
      {
        var newArray = (Array)array.Clone();
        for (int i = 0; i < array.Length; i++)
        {
          newArray.SetValue(Remap(array.GetValue(i), copies), i);
        }
        return newArray;
      }
      return value is ICollection ? Activator.CreateInstance(value.GetType(), value) : value;
    }

    public static void Destroy(Object obj)
    {
      Host.doomed.Add(obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
      (target as GameObject ?? ((Component)target).gameObject).transform.root.gameObject.kept = true;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
      return FindObjectsOfType<T>().FirstOrDefault();
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
      return Host.all.OfType<T>().Where(c => ((Component)(Object)c).gameObject.activeInHierarchy).ToArray();
    }
  }

  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    internal bool live = true;
    internal bool kept;
    public int layer;
    public string tag = "Untagged";

    public GameObject(string name)
    {
      this.name = name;
      transform = new Transform { gameObject = this };
      components.Add(transform);
      Host.all.Add(transform);
    }

    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;

    public bool activeInHierarchy
    {
      get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value)
    {
      // Unity sends OnEnable and OnDisable when activity changes; this stub sends neither, only
      // Awake to components not woken before.
      activeSelf = value;
      foreach (var component in GetComponentsInChildren<Component>())
      {
        Host.Wake(component);
      }
    }

    // A live object is in the loaded scene; one that isn't (a prefab) gets no messages and is
    // found by no search.
    internal void SetLive(bool value)
    {
      live = value;
      foreach (var component in components)
      {
        if (value)
        {
          Host.all.Add(component);
        }
        else
        {
          Host.all.Remove(component);
        }
      }
      foreach (var child in transform.children)
      {
        child.gameObject.SetLive(value);
      }
    }

    public T AddComponent<T>() where T : Component
    {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type)
    {
      var component = (Component)Activator.CreateInstance(type, true);
      component.gameObject = this;
      components.Add(component);
      if (live)
      {
        Host.all.Add(component);
        Host.Wake(component);
      }
      return component;
    }

    public T GetComponent<T>()
    {
      return components.OfType<T>().FirstOrDefault();
    }

    public T[] GetComponents<T>()
    {
      return components.OfType<T>().ToArray();
    }

    public T GetComponentInChildren<T>()
    {
      return GetComponentsInChildren<T>().FirstOrDefault();
    }

    public T[] GetComponentsInChildren<T>()
    {
      return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    internal IEnumerable<GameObject> Tree()
    {
      return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
    }

    public static GameObject Find(string name)
    {
      // Matches the whole name only, while Unity also takes a path such as Parent/Child.
      return Host.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public static GameObject FindWithTag(string tag)
    {
      // A tag that is not defined gives null in this stub, unlike Unity, which throws; here no tag
      // needs declaring.
      return Host.Objects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
      get { return gameObject.transform; }
    }

    public T GetComponent<T>()
    {
      return gameObject.GetComponent<T>();
    }

    public T[] GetComponents<T>()
    {
      return gameObject.GetComponents<T>();
    }

    public T GetComponentInChildren<T>()
    {
      return gameObject.GetComponentInChildren<T>();
    }

    public T[] GetComponentsInChildren<T>()
    {
      return gameObject.GetComponentsInChildren<T>();
    }

    public T GetComponentInParent<T>()
    {
      for (var t = transform; t != null; t = t.parent)
      {
        var found = t.GetComponent<T>();
        if (found != null)
        {
          return found;
        }
      }
      return default(T);
    }

    // What the text screen shows of this component, or null for nothing.
    internal virtual string Show()
    {
      return null;
    }
  }

  public class Behaviour : Component
  {
    /// <summary>
    /// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity.
    /// </summary>
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool awoken;
    internal bool started;

    /// <summary>
    /// Returns nothing, unlike Unity, where StartCoroutine returns a Coroutine handle.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
      if (routine.MoveNext())
      {
        Host.routines.Add((this, routine));
      }
    }

    public void StopAllCoroutines()
    {
      Host.routines.RemoveAll(r => r.owner == this);
    }
  }

  public class Transform : Component
  {
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 eulerAngles;

    public Vector3 position
    {
      // Only the parent's position is added; unlike Unity, a parent's rotation does not move or
      // turn the child.
      get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
      set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
    }

    // Setting the parent keeps the world position, and a child of a prefab is a prefab too.
    public Transform parent
    {
      get { return parentTransform; }
      set
      {
        var worldPosition = position;
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
        position = worldPosition;
        if (value != null && value.gameObject.live != gameObject.live)
        {
          gameObject.SetLive(value.gameObject.live);
        }
      }
    }

    public Transform root
    {
      get { return parent == null ? this : parent.root; }
    }

    public void Rotate(float xAngle, float yAngle, float zAngle)
    {
      eulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    internal override string Show()
    {
      return eulerAngles.z != 0 ? $"angle {eulerAngles.z:0.#}" : null;
    }
  }
}
