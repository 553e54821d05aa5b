/*
 * Runs one coroutine through a worker advanced in Update: after one frame it triggers "fadein",
 * waits a second, triggers "fadeout", waits one more frame, then loads the "Logo" scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using ICS;
using ICS.Predefined;

public class lorrinixLogo : MonoBehaviour {
  
  IEnumerator _mainCoroutine() {
    yield return null;
    yield return MFHelper.Trigger(gameObject, "fadein");
    yield return new WaitSecondsCoroutine(1.0f);
    yield return MFHelper.Trigger(gameObject, "fadeout");
    yield return null;
    Application.LoadLevelAsync("Logo");
  }

  ICS.CoroutineExecuter worker = new ICS.CoroutineExecuter();
  void Start() {
    worker += _mainCoroutine();
  }

  void Update() {
    worker.Update();
  }

}
