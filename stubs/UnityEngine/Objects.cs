// A stand-in for the Unity engine, not the engine: objects, components and their messages.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Object {
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) {
      bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
      return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return o is Object other && this == other; }
    public override int GetHashCode() { return base.GetHashCode(); }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      var copy = Host.Copy((GameObject)original);
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      // The copy is always activated here; in Unity a copy keeps the original's active state, so
      // an inactive prefab gives an inactive copy.
      copy.SetActive(true);
      return copy;
    }

    public static void Destroy(Object obj) { Host.doomed.Add(obj); }

    // There are no scenes to unload here, so every object already outlives its level.
    public static void DontDestroyOnLoad(Object obj) { }
  }

  public class ScriptableObject : Object { }

  public sealed class GameObject : Object {
    internal List<Component> components = new List<Component>();
    public bool activeSelf { get; internal set; }
    public Transform transform { get; private set; }

    public GameObject(string name = "GameObject") {
      this.name = name;
      activeSelf = true;
      Host.objects.Add(this);
      transform = AddComponent<Transform>();
    }

    public static GameObject Find(string name) {
      return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    internal bool activeInHierarchy {
      get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    internal IEnumerable<GameObject> Hierarchy() {
      return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));
    }

    public T AddComponent<T>() where T : Component, new() {
      return (T)Add(new T());
    }

    internal Component Add(Component c) {
      c.gameObject = this;
      components.Add(c);
      Host.Wake(c);
      return c;
    }

    public T GetComponent<T>() where T : Component {
      return components.OfType<T>().FirstOrDefault();
    }

    public void SetActive(bool value) {
      if (activeSelf == value) return;
      activeSelf = value;
      foreach (var c in Hierarchy().SelectMany(o => o.components).ToArray()) {
        // Deactivating stops coroutines but calls no OnDisable here, unlike Unity.
        if (value) Host.Wake(c);
        else if (c is MonoBehaviour mb) mb.StopAllCoroutines();
      }
    }

    /// <summary>
    /// A method no component has is skipped here; Unity's SendMessage by default logs an error when
    /// nothing receives it.
    /// </summary>
    public void SendMessage(string methodName, object value = null) {
      foreach (var mb in components.OfType<MonoBehaviour>().ToArray()) {
        Host.Call(mb, methodName, value);
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    public Collider collider { get { return GetComponent<Collider>(); } }
    public Renderer renderer { get { return GetComponent<Renderer>(); } }
    public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    public Animation animation { get { return GetComponent<Animation>(); } }
  }

  public class Behaviour : Component {
    /// <summary>
    /// Setting enabled calls no OnEnable or OnDisable here, unlike Unity.
    /// </summary>
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    internal bool awoken, started;
    // Each running coroutine, with the frame in which it last yielded.
    internal Dictionary<IEnumerator, int> routines = new Dictionary<IEnumerator, int>();

    // Runs to the first yield at once, then a step a frame (at the frame's end after a
    // WaitForEndOfFrame).
    public void StartCoroutine(IEnumerator routine) {
      Step(routine);
    }

    public void StartCoroutine(string methodName) {
      StartCoroutine((IEnumerator)Host.Call(this, methodName));
    }

    public void StopAllCoroutines() { routines.Clear(); }

    internal void Step(IEnumerator routine) {
      if (routine.MoveNext()) routines[routine] = Host.frame;
      else routines.Remove(routine);
    }

    internal void StepAll(bool endOfFrame) {
      foreach (var r in routines.Keys.ToArray()) {
        int yielded;
        // A yielded enumerator waits just one frame here; Unity runs it as a nested coroutine to
        // its end first.
        if (routines.TryGetValue(r, out yielded) && (r.Current is WaitForEndOfFrame) == endOfFrame && (endOfFrame || yielded < Host.frame)) {
          Step(r);
        }
      }
    }
  }

  public class Transform : Component {
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    internal List<Transform> children = new List<Transform>();
    Transform _parent;

    // Local values stay as they are when the parent changes.
    public Transform parent {
      get { return _parent; }
      set {
        if (_parent != null) _parent.children.Remove(this);
        _parent = value;
        if (value != null) value.children.Add(this);
      }
    }

    public Transform Find(string name) {
      return children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public Vector3 lossyScale {
      get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
    }

    public Quaternion rotation {
      get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
      set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
    }

    public Vector3 position {
      get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
      set {
        if (_parent == null) { localPosition = value; return; }
        Vector3 s = _parent.lossyScale, v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
      }
    }

    internal Vector3 TransformPoint(Vector3 p) {
      return position + rotation * Vector3.Scale(lossyScale, p);
    }
  }
}
