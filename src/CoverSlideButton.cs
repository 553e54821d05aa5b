/*
 * Buttons form a chain: touching one with the mouse marks it touched and activates the next, and
 * each non-head button turns itself off 0.2 seconds after being enabled.
 */
using UnityEngine;

public class CoverSlideButton : MonoBehaviour {
  public CoverSlideButton nextActiveButton;
  public bool isHeadButton = false;
  public bool isTouched = false;

  private float inactiveTime = 0;

  void OnMouseEnter() {
    isTouched = true;
    if (nextActiveButton != null) {
      nextActiveButton.gameObject.SetActive(true);
    }
  }

  void OnEnable() {
    // Every re-enable restarts the 0.2 second window.
    inactiveTime = Time.time + 0.2f;
  }
  
  void Update() {
    if (isHeadButton) {
      return;
    }

    if (Time.time > inactiveTime) {
      gameObject.SetActive(false);
    }
  }
}
