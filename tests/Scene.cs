using System;
using System.Collections;
using ICS;
using UnityEngine;

// The engine stand-in holds static state: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a cleared engine.</summary>
public abstract class SceneTest {
  protected SceneTest() {
    Host.Clear();
  }
}

/// <summary>Builds what a scene would hold and runs its frames through the engine stand-in.</summary>
static class Scene {
  // With the 960 by 640 screen, a world point is its screen point less (480, 320).
  public static Camera Camera() {
    var camera = new GameObject("Camera").AddComponent<Camera>();
    camera.orthographicSize = 320;
    return camera;
  }

  public static GameObject Box(string name, float x = 0, float y = 0, float size = 100) {
    var obj = new GameObject(name);
    obj.transform.localPosition = new Vector3(x, y, 0);
    obj.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
    return obj;
  }

  public static void Touch(TouchPhase phase, float x, float y, int finger = 0) {
    Input.touches = new[] { new Touch { fingerId = finger, phase = phase, position = new Vector2(x + 480, y + 320) } };
    Host.Frame();
  }

  public static void Tap(float x, float y) {
    Touch(TouchPhase.Began, x, y);
    Touch(TouchPhase.Ended, x, y);
  }

  public static void Run(float seconds, Action eachFrame = null) {
    for (float end = Time.time + seconds - 0.0001f; Time.time < end;) {
      Host.Frame();
      if (eachFrame != null) eachFrame();
    }
  }

  public static CoroutineExecuter Run(float seconds, IEnumerator coroutine) {
    var worker = new CoroutineExecuter();
    worker += coroutine;
    Run(seconds, worker.Update);
    return worker;
  }
}
