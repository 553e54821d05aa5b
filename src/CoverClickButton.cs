/*
 * Counts mouse clicks on this object and sets the count back to zero once half a second passes
 * with no further click.
 */
using UnityEngine;

public class CoverClickButton : MonoBehaviour {

  public int clickCount = 0;
  private float resetTime = 0;

  void OnMouseDown() {
    clickCount++;
    // Each click pushes the deadline half a second ahead, so clicks at 0.0 s and 0.3 s give a
    // count of 2 until 0.8 s.
    resetTime = Time.time + 0.5f;
  }

  void Update() {
    if (Time.time > resetTime) {
      clickCount = 0;
    }
  }
}
