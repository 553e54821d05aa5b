/*
 * Touch button that tints its sprite with the press colour while touched and sets it back to white
 * when the touch ends.
 */
using UnityEngine;

public class LockBoardButton : TouchButton {
  public Color pressColor;

  private exSprite sprite;

  void Start() {
    sprite = GetComponent<exSprite>();
  }

  public override void TouchBegin()
  {
    sprite.color = pressColor;
  }

  public override void TouchEnd()
  {
    sprite.color = Color.white;
  }
}
