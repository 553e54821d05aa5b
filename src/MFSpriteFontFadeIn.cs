using UnityEngine;
using System.Collections;

/// <summary>
/// Fades its exSpriteFont in, top and bottom alpha 0 to 1, when MFHelper.Trigger names its
/// triggerString.
/// </summary>
public class MFSpriteFontFadeIn : MonoBehaviour {
  public string triggerString;
  public float duration = 0.5f;

  public IEnumerator Run() {
    var font = GetComponent<exSpriteFont>();
    return MFHelper.Fade(duration, alpha => {
      var col = font.topColor;
      col.a = alpha;
      font.topColor = col;

      col = font.botColor;
      col.a = alpha;
      font.botColor = col;
    });
  }
}
