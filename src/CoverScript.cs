/*
 * Default cover behaviour: a click on the selector's song cover opens the game start, and the
 * special condition is false unless a subclass overrides it.
 */
using UnityEngine;
using System.Collections;
using ICS;

public class CoverScript : MonoBehaviour {

  public SongInfo songInfo;
  public virtual bool specialCondition
  {
    get { return false; }
  }

  public virtual IEnumerator processInput(SongSelector songSelector) {
    if (songSelector.input.clickedCollider == songSelector.songCover.collider) {
      songSelector.ShowGameStart();
    }
    yield break;
  }
}
