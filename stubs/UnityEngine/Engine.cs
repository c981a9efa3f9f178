/*
 * A plain stand-in for the Unity engine, not the engine: the frame loop with the scripts'
 * messages, scenes, coroutines, input fed by the host, 2D trigger physics, and a text screen in
 * place of the renderer. Host holds the calls that the program in the engine's place makes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
  public static class Host
  {
    internal static readonly List<Component> all = new List<Component>();
    internal static readonly List<Object> doomed = new List<Object>();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
    internal static readonly List<string> layers = new List<string> { "Default" };
    internal static readonly Dictionary<string, Object[]> resources = new Dictionary<string, Object[]>();
    internal static readonly HashSet<string> pressed = new HashSet<string>();
    internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    internal static string sceneToLoad;
    internal static int building;
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static readonly HashSet<string> nextPressed = new HashSet<string>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
    static Vector2? click;
    static float physicsClock;

    // Game seconds that one frame lasts; physics steps come every Time.fixedDeltaTime, so a frame
    // runs none, one or several of them.
    public static float frameTime = 0.02f;

    public static bool QuitRequested { get; internal set; }
    public static Action<string> SceneLoaded;

    public static void RegisterScene(string name, Action build)
    {
      scenes[name] = build;
    }

    public static void DeclareLayer(string name)
    {
      if (!layers.Contains(name))
      {
        layers.Add(name);
      }
    }

    public static void AddResources(string path, params Object[] assets)
    {
      resources[path] = assets;
    }

    // An object that is not in the scene, for a script's prefab field.
    public static GameObject Prefab(string name)
    {
      var prefab = new GameObject(name);
      prefab.SetLive(false);
      return prefab;
    }

    // Empties the world, kept objects too, and loads the named scene at once.
    public static void Begin(string scene)
    {
      foreach (var g in Objects().ToArray())
      {
        Kill(g);
      }
      all.Clear();
      doomed.Clear();
      routines.Clear();
      pressed.Clear();
      nextPressed.Clear();
      axes.Clear();
      touching.Clear();
      click = null;
      frameTime = 0.02f;
      physicsClock = 0;
      Time.timeScale = 1;
      Time.time = 0;
      QuitRequested = false;
      Load(scene);
    }

    public static void Press(params string[] buttons)
    {
      nextPressed.UnionWith(buttons);
    }

    public static void SetAxis(string axis, float value)
    {
      axes[axis] = value;
    }

    public static void Click(float x, float y)
    {
      click = new Vector2(x, y);
    }

    public static void Frame()
    {
      pressed.UnionWith(nextPressed);
      nextPressed.Clear();
      Time.time += Time.deltaTime;
      var waiting = routines.ToArray();
      for (int i = 0; i < all.Count; i++)
      {
        if (all[i] is MonoBehaviour b && !b.started && Receives(b))
        {
          b.started = true;
          Send(b, "Start");
        }
      }
      physicsClock += Time.deltaTime;
      Time.inFixedStep = true;
      while (Time.timeScale != 0 && physicsClock >= Time.fixedDeltaTime)
      {
        physicsClock -= Time.fixedDeltaTime;
        Broadcast("FixedUpdate");
        Physics();
      }
      Time.inFixedStep = false;
      if (click is Vector2 point)
      {
        click = null;
        // Unity finds the clicked collider by casting from the camera through a screen position;
        // here the click is in world units and every collider box holding the point gets
        // OnMouseDown.
        foreach (var collider in Colliders().Where(c => c.Holds(point)))
        {
          SendAll(collider.gameObject, "OnMouseDown");
        }
      }
      Broadcast("Update");
      foreach (var r in waiting)
      {
        // Unity delays the next step for a yielded WaitForSeconds and similar; here anything
        // yielded waits exactly one frame. A routine on an inactive object is held, while Unity
        // stops it when the object is deactivated.
        if (r.owner.destroyed || !routines.Contains(r) || (r.owner.gameObject.activeInHierarchy && !r.routine.MoveNext()))
        {
          routines.Remove(r);
        }
      }
      Broadcast("LateUpdate");
      Flush();
      if (sceneToLoad != null)
      {
        Load(sceneToLoad);
      }
      pressed.Clear();
    }

    // The text screen: each active object whose name holds the word, with what it shows.
    public static string Screen(string word = null)
    {
      var text = new StringBuilder();
      foreach (var g in Objects().Where(g => g.activeInHierarchy && (word == null || g.name.Contains(word))))
      {
        var p = g.transform.position;
        text.Append($"{g.name} ({p.x:0.##}, {p.y:0.##})");
        foreach (var shown in g.components.Select(c => c.Show()).Where(s => s != null))
        {
          text.Append("; " + shown);
        }
        text.AppendLine();
      }
      return text.ToString();
    }

    internal static IEnumerable<GameObject> Objects()
    {
      return all.OfType<Transform>().Select(t => t.gameObject);
    }

    static void Load(string name)
    {
      sceneToLoad = null;
      foreach (var g in Objects().Where(g => g.transform.parent == null && !g.kept).ToArray())
      {
        Kill(g);
      }
      all.RemoveAll(c => c.destroyed);
      building++;
      scenes[name]();
      building--;
      foreach (var component in all.ToArray())
      {
        Wake(component);
      }
      SceneLoaded?.Invoke(name);
      Flush();
    }

    static void Flush()
    {
      foreach (var obj in doomed)
      {
        if (obj is GameObject g)
        {
          g.transform.parent?.children.Remove(g.transform);
          Kill(g);
        }
        else if (obj is Component c)
        {
          c.destroyed = true;
          c.gameObject.components.Remove(c);
        }
      }
      doomed.Clear();
      all.RemoveAll(c => c.destroyed);
    }

    static void Kill(GameObject g)
    {
      g.destroyed = true;
      foreach (var component in g.components)
      {
        component.destroyed = true;
      }
      foreach (var child in g.transform.children)
      {
        Kill(child.gameObject);
      }
    }

    internal static void Wake(Component component)
    {
      if (building == 0 && component is MonoBehaviour b && !b.awoken && b.gameObject.live && b.gameObject.activeInHierarchy)
      {
        b.awoken = true;
        Send(b, "Awake");
      }
    }

    static bool Receives(MonoBehaviour b)
    {
      return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
    }

    static void Broadcast(string message)
    {
      foreach (var component in all.ToArray())
      {
        if (component is MonoBehaviour b && b.started && Receives(b))
        {
          Send(b, message);
        }
      }
    }

    static void SendAll(GameObject g, string message, params object[] args)
    {
      foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
      {
        if (Receives(b))
        {
          Send(b, message, args);
        }
      }
    }

    // Calls the script's method of that name, private ones too, looked up once for each type.
    static void Send(MonoBehaviour b, string message, params object[] args)
    {
      var key = (b.GetType(), message);
      if (!methods.TryGetValue(key, out var method))
      {
        for (var type = b.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
          method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
        }
        methods[key] = method;
      }
      method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    static IEnumerable<Collider2D> Colliders()
    {
      return all.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy);
    }

    // Boxes that overlap (not only touch) are in contact: enter on the first step, stay after,
    // exit once they part; sorted along x so that only near boxes are compared.
    static void Physics()
    {
      // Unity sends trigger messages only for colliders marked as triggers with a Rigidbody2D
      // involved; here every overlapping pair of enabled colliders gets them.
      var boxes = Colliders().Select(c => (collider: c, min: c.Min, max: c.Max)).OrderBy(box => box.min.x).ToArray();
      var now = new HashSet<(Collider2D, Collider2D)>();
      for (int i = 0; i < boxes.Length; i++)
      {
        var a = boxes[i];
        for (int j = i + 1; j < boxes.Length && boxes[j].min.x < a.max.x; j++)
        {
          var b = boxes[j];
          if (b.min.y < a.max.y && a.min.y < b.max.y)
          {
            now.Add(a.collider.id < b.collider.id ? (a.collider, b.collider) : (b.collider, a.collider));
          }
        }
      }
      foreach (var pair in now)
      {
        Touch(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
      }
      foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
      {
        Touch(pair, "OnTriggerExit2D");
      }
      touching = now;
    }

    static void Touch((Collider2D a, Collider2D b) pair, string message)
    {
      SendAll(pair.a.gameObject, message, pair.b);
      SendAll(pair.b.gameObject, message, pair.a);
    }
  }

  public class Collider2D : Behaviour
  {
    public Vector2 size = Vector2.one;

    internal Vector2 Min
    {
      get { return (Vector2)transform.position - size / 2; }
    }

    internal Vector2 Max
    {
      get { return (Vector2)transform.position + size / 2; }
    }

    internal bool Holds(Vector2 point)
    {
      return Min.x <= point.x && point.x <= Max.x && Min.y <= point.y && point.y <= Max.y;
    }
  }

  public static class Time
  {
    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
    internal static bool inFixedStep;

    public static float time { get; internal set; }

    public static float deltaTime
    {
      get { return (inFixedStep ? fixedDeltaTime : Host.frameTime) * timeScale; }
    }
  }

  public static class Input
  {
    public static bool GetButtonDown(string buttonName)
    {
      // Unity throws for a button name not set up in its input settings; here any unknown name is
      // just not pressed.
      return Host.pressed.Contains(buttonName);
    }

    public static float GetAxis(string axisName)
    {
      return Host.axes.TryGetValue(axisName, out var value) ? value : 0;
    }

    public static float GetAxisRaw(string axisName)
    {
      // Same value as GetAxis, unlike Unity, where GetAxis is smoothed and GetAxisRaw is not.
      return GetAxis(axisName);
    }
  }

  public static class LayerMask
  {
    public static int NameToLayer(string layerName)
    {
      return Host.layers.IndexOf(layerName);
    }
  }

  public static class Resources
  {
    public static T[] LoadAll<T>(string path) where T : Object
    {
      return path != null && Host.resources.TryGetValue(path, out var assets) ? assets.OfType<T>().ToArray() : new T[0];
    }
  }

  public static class Application
  {
    public static void Quit()
    {
      // Only sets the flag that ends the host's command loop, where Unity closes the player.
      Host.QuitRequested = true;
    }
  }

  public static class Debug
  {
    public static void Log(object message)
    {
      Console.WriteLine(message);
    }
  }
}

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
    public static void LoadScene(string sceneName)
    {
      Host.sceneToLoad = sceneName;
    }
  }
}
