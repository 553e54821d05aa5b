// A stand-in for the Unity engine, not the engine: the host's part, which runs the frames, and the
// engine's static services. Tests and the example set the public fields to what a device would report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public static class Host {
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Object> doomed = new List<Object>();
    internal static int frame;
    static GameObject _hover;

    // Runs one frame: time, pending Starts, the first touch's mouse messages, Updates, coroutines
    // and destroys. This frame's touches and keys are cleared after it.
    public static void Frame() {
      frame++;
      // Time advances by a fixed deltaTime each frame here, unlike Unity, where deltaTime is the
      // measured length of the last frame.
      Time.time += Time.deltaTime;
      foreach (var mb in Behaviours().Where(mb => !mb.started && mb.enabled)) {
        mb.started = true;
        if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
      }
      MouseMessages();
      foreach (var mb in Behaviours().Where(mb => mb.started && mb.enabled)) Call(mb, "Update");
      foreach (var mb in Behaviours()) mb.StepAll(false);
      foreach (var mb in Behaviours()) mb.StepAll(true);
      foreach (var o in doomed.ToArray()) Remove(o);
      doomed.Clear();
      Input.touches = new Touch[0];
      Input.keysDown.Clear();
    }

    // Destroys every object and sets the engine back to how it starts.
    public static void Clear() {
      foreach (var o in objects.ToArray()) Remove(o);
      doomed.Clear();
      frame = 0;
      _hover = null;
      Time.time = 0;
      Time.deltaTime = 1 / 60f;
      Input.touches = new Touch[0];
      Input.keysDown.Clear();
      Screen.width = 960;
      Screen.height = 640;
      Resources.prefabs.Clear();
      PlayerPrefs.saved.Clear();
      AndroidJavaObject.hasVibrator = false;
      AndroidJavaObject.vibrations.Clear();
      Application.systemLanguage = SystemLanguage.English;
      Application.internetReachability = NetworkReachability.NotReachable;
      Application.openedURL = Application.loadedLevelName = Application.persistentDataPath = null;
    }

    static IEnumerable<MonoBehaviour> Behaviours() {
      return objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>()
        .Where(mb => !mb.destroyed && mb.gameObject.activeInHierarchy);
    }

    static void MouseMessages() {
      GameObject over = null;
      RaycastHit hit;
      // Only OnMouseDown and OnMouseEnter are sent, from the first touch; Unity also sends
      // OnMouseUp, OnMouseOver, OnMouseExit and OnMouseDrag.
      if (Input.touchCount > 0 && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[0].position), out hit)) {
        over = hit.collider.gameObject;
        if (Input.touches[0].phase == TouchPhase.Began) over.SendMessage("OnMouseDown");
        if (over != _hover) over.SendMessage("OnMouseEnter");
      }
      _hover = Input.touchCount > 0 && Input.touches[0].phase < TouchPhase.Ended ? over : null;
    }

    internal static object Call(MonoBehaviour mb, string name, object value = null) {
      for (var t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
        var m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m != null) {
          var args = m.GetParameters().Length == 0 ? null : new[] { value };
          // An exception from a message ends the whole frame here; Unity logs it and goes on with
          // the other scripts.
          return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
      }
      return null;
    }

    // Awake once, then OnEnable, when a component is (again) on an active object.
    internal static void Wake(Component c) {
      var mb = c as MonoBehaviour;
      if (mb == null || !c.gameObject.activeInHierarchy) return;
      if (!mb.awoken) {
        mb.awoken = true;
        Call(mb, "Awake");
      }
      if (mb.enabled) Call(mb, "OnEnable");
    }

    /// <summary>
    /// Destroying calls no OnDisable or OnDestroy here, as Unity does for a script that was active.
    /// </summary>
    static void Remove(Object o) {
      if (!(o is GameObject go)) {
        o.destroyed = true;
        var c = (Component)o;
        c.gameObject.components.Remove(c);
        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
        return;
      }
      go.transform.parent = null;
      foreach (var each in go.Hierarchy().ToArray()) {
        foreach (var c in each.components) c.destroyed = true;
        each.destroyed = true;
        objects.Remove(each);
      }
    }

    // Copies an object with its children and components: a fresh instance of each component takes
    // the original's public fields, and a field pointing into the original's hierarchy points into
    // the copy's. The copy is left inactive for Instantiate to place and activate.
    internal static GameObject Copy(GameObject original) {
      // Only public fields carry over here; Unity copies serialized fields, which leaves out
      // public ones marked NonSerialized and takes in private ones marked SerializeField.
      var map = new Dictionary<Object, Object>();
      var copy = CopyTree(original, map);
      foreach (var pair in map.Where(p => p.Key is Component)) {
        foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
          var value = f.GetValue(pair.Key);
          Object target;
          if (value is Object obj && map.TryGetValue(obj, out target)) value = target;
          f.SetValue(pair.Value, value);
        }
      }
      return copy;
    }

    static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map) {
      var copy = new GameObject(original.name);
      copy.activeSelf = false;
      map[original] = copy;
      map[original.transform] = copy.transform;
      foreach (var c in original.components.Where(c => !(c is Transform))) {
        map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
      }
      foreach (var child in original.transform.children) {
        var childCopy = CopyTree(child.gameObject, map);
        childCopy.transform.parent = copy.transform;
        childCopy.activeSelf = child.gameObject.activeSelf;
      }
      return copy;
    }
  }

  public static class Time {
    public static float deltaTime = 1 / 60f, time;
  }

  public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
  }

  public enum KeyCode { Escape }

  public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

  public struct Touch {
    public int fingerId;
    public Vector2 position, deltaPosition;
    public TouchPhase phase;
  }

  public static class Input {
    public static Touch[] touches = new Touch[0];
    public static List<KeyCode> keysDown = new List<KeyCode>();
    public static int touchCount { get { return touches.Length; } }
    public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
  }

  public static class Screen {
    public static int width = 960, height = 640;
  }

  public static class Resources {
    public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
    /// <summary>
    /// A path with no prefab throws KeyNotFoundException here; Unity returns null.
    /// </summary>
    public static Object Load(string path) { return prefabs[path]; }
  }

  public enum SystemLanguage { English, Japanese, Korean, Chinese }

  public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

  public class AsyncOperation { }

  // Kept in memory.
  public static class PlayerPrefs {
    internal static Dictionary<string, object> saved = new Dictionary<string, object>();
    public static int GetInt(string key, int defaultValue = 0) { return saved.TryGetValue(key, out var v) ? (int)v : defaultValue; }
    public static void SetInt(string key, int value) { saved[key] = value; }
    public static string GetString(string key, string defaultValue = "") { return saved.TryGetValue(key, out var v) ? (string)v : defaultValue; }
    public static void SetString(string key, string value) { saved[key] = value; }
  }

  public static class Application {
    public static SystemLanguage systemLanguage;
    public static NetworkReachability internetReachability;
    public static string persistentDataPath;
    // Kept for the host to read: there is no browser and there are no scenes here.
    public static string openedURL, loadedLevelName;

    public static void OpenURL(string url) {
      openedURL = url;
      Debug.Log("OpenURL " + url);
    }

    public static AsyncOperation LoadLevelAsync(string levelName) {
      loadedLevelName = levelName;
      return new AsyncOperation();
    }
  }
}
