using UnityEngine;
using System.Collections;

/// <summary>
/// Fades its exSprite in, alpha 0 to 1, when MFHelper.Trigger names its triggerString.
/// </summary>
public class MFFadeIn : MonoBehaviour {
  public string triggerString;
  public float duration = 0.5f;

  public IEnumerator Run() {
    var sprite = GetComponent<exSprite>();
    return MFHelper.Fade(duration, alpha => {
      var col = sprite.color;
      col.a = alpha;
      sprite.color = col;
    });
  }
}
