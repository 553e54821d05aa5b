/*
 * Grows this object's x and y scale from 1 to 1.2 by 0.0005 per frame, about 400 frames; Math.Min
 * keeps the last step at exactly 1.2.
 */
using UnityEngine;
using System.Collections;
using System;

using ICS.Predefined;

class ResultBackground : MonoBehaviour {
  public IEnumerator Show(ImageSongAsset asset) {
    float scale = 1f;
    while (scale < 1.2f) {
      transform.localScale = new Vector3(scale, scale, 1f);
      scale = Math.Min(1.2f, scale + 0.0005f);
      yield return null;
    }
  }
}
