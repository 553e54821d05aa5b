using UnityEngine;
using System.Collections;

/// <summary>
/// On the game screen: at the end of its first frame, reads the screen into snapshotTexture for
/// the screens after it (UseGameBackground).
/// </summary>
public class BuildGameBackground : MonoBehaviour {
  public static Texture2D snapshotTexture;

  IEnumerator Start() {
    yield return new WaitForEndOfFrame();
    var texture = new Texture2D(Screen.width, Screen.height);
    texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
    texture.Apply();
    snapshotTexture = texture;
  }
}
