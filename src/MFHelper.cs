using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ICS;

/// <summary>
/// Starts the MF effects of an object by the name of their trigger.
/// </summary>
public static class MFHelper {
  /// <summary>
  /// The effects of every MF component on obj whose triggerString is trigger, run side by side;
  /// with none, it ends at once.
  /// </summary>
  public static GroupedCoroutine Trigger(GameObject obj, string trigger) {
    var effects = new List<IEnumerator>();
    var fade = obj.GetComponent<MFFadeIn>();
    if (fade != null && fade.triggerString == trigger) {
      effects.Add(fade.Run());
    }
    var fontFade = obj.GetComponent<MFSpriteFontFadeIn>();
    if (fontFade != null && fontFade.triggerString == trigger) {
      effects.Add(fontFade.Run());
    }
    return new GroupedCoroutine(effects.ToArray());
  }

  /// <summary>
  /// Hands setAlpha a value going from 0 to 1 over duration seconds of game time.
  /// </summary>
  public static IEnumerator Fade(float duration, Action<float> setAlpha) {
    float time = 0f;
    while (time < duration) {
      setAlpha(time / duration);
      yield return null;
      time += Time.deltaTime;
    }
    setAlpha(1f);
  }
}
