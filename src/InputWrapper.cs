using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the touches once a frame: keeps the collider a touch began on this frame, and hands each
/// touch to the TouchButton under it. A screen that takes touches calls Singleton() so that it runs.
/// </summary>
public class InputWrapper : MonoBehaviour {
  static InputWrapper _instance;

  public Collider clickedCollider;

  Dictionary<int, TouchButton> _touched = new Dictionary<int, TouchButton>();

  public static InputWrapper Singleton() {
    if (_instance == null) {
      var obj = new GameObject("InputWrapper");
      DontDestroyOnLoad(obj);
      _instance = obj.AddComponent<InputWrapper>();
    }
    return _instance;
  }

  void Update() {
    clickedCollider = null;
    foreach (Touch touch in Input.touches) {
      RaycastHit hit;
      Collider under = Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit) ? hit.collider : null;
      TouchButton button = under == null ? null : under.GetComponent<TouchButton>();

      if (touch.phase == TouchPhase.Began) {
        if (clickedCollider == null) {
          clickedCollider = under;
        }
        _touched[touch.fingerId] = button;
        if (button != null) {
          button.TouchBegin();
        }
      }
      else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
        // A finger that stays on a button keeps it touched, as a hold note needs.
        if (button != null) {
          button.TouchMove(touch.deltaPosition);
        }
      }
      else if (_touched.TryGetValue(touch.fingerId, out button)) {
        _touched.Remove(touch.fingerId);
        if (button != null) {
          button.TouchEnd();
        }
      }
    }
  }
}
