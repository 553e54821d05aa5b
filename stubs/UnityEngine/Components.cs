// A stand-in for the Unity engine, not the engine: the built-in components. Nothing is drawn or
// heard; clips and sound only keep their time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public struct Ray {
    public Vector3 origin, direction;
  }

  public struct RaycastHit {
    public Collider collider;
  }

  // An orthographic camera looking along +z.
  public class Camera : Behaviour {
    public float orthographicSize = 5;
    public float aspect { get { return (float)Screen.width / Screen.height; } }

    public static Camera main {
      get { return Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
    }

    public Ray ScreenPointToRay(Vector3 position) {
      var p = transform.position;
      p.x += (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
      p.y += (position.y / Screen.height - 0.5f) * 2 * orthographicSize;
      return new Ray { origin = p, direction = Vector3.forward };
    }
  }

  public class Collider : Behaviour { }

  public class BoxCollider : Collider {
    public Vector3 center, size = Vector3.one;
  }

  public static class Physics {
    // Hits the nearest enabled box of an active object whose world rectangle holds the ray's x and y.
    public static bool Raycast(Ray ray, out RaycastHit hit) {
      hit = new RaycastHit();
      float nearest = float.MaxValue;
      foreach (var box in Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>())) {
        Vector3 c = box.transform.TransformPoint(box.center), half = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
        if (box.enabled && c.z < nearest && System.Math.Abs(ray.origin.x - c.x) <= System.Math.Abs(half.x)
            && System.Math.Abs(ray.origin.y - c.y) <= System.Math.Abs(half.y)) {
          nearest = c.z;
          hit.collider = box;
        }
      }
      return hit.collider != null;
    }
  }

  public class Material {
    public Texture mainTexture;
  }

  public class Renderer : Behaviour {
    Material _material;
    public Material material { get { return _material ?? (_material = new Material()); } }
  }

  public class Texture : Object {
    public int width, height;
  }

  public class Texture2D : Texture {
    public Texture2D(int width, int height) { this.width = width; this.height = height; }

    // Takes the size from a PNG's header.
    public bool LoadImage(byte[] data) {
      if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
      width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
      height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
      return true;
    }

    // There is no renderer: nothing to read or upload.
    public void ReadPixels(Rect source, int destX, int destY) { }
    public void Apply() { }
  }

  public sealed class WaitForEndOfFrame { }

  public class AudioSource : Behaviour {
    float _startedAt = -1;
    public float time { get { return _startedAt < 0 ? 0 : Time.time - _startedAt; } }
    public void Play() { _startedAt = Time.time; }
  }

  // Clips by name with their lengths; a clip plays for its length. The last one played is kept in clip.
  public class Animation : Behaviour {
    public Dictionary<string, float> clips = new Dictionary<string, float>();
    public string clip;
    float _end;
    public bool isPlaying { get { return Time.time < _end; } }
    public void Play(string name) {
      clip = name;
      _end = Time.time + clips[name];
    }
  }
}
