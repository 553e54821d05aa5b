/*
 * Cover that first fades itself out when its trigger collider is clicked during the cover loop,
 * then applies the base cover's click check.
 */
using UnityEngine;
using System.Collections;
using ICS;
using ICS.Predefined;

public class CoverScriptClickFade : CoverScript {
  public Collider triggerCollider;
  override public IEnumerator processInput(SongSelector songSelector) {
    if (songSelector.coverLoopFlag && songSelector.input.clickedCollider == triggerCollider) {
      // The trigger collider is disabled before fading, so later clicks on it no longer match.
      triggerCollider.enabled = false;
      yield return MFHelper.Trigger(this.gameObject, "fadeout", true);
    }
    yield return base.processInput(songSelector);
  }
}
