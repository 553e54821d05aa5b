/*
 * Puts the snapshot texture on this object's sprite and sizes it to fill the orthographic view,
 * doing nothing when either the sprite or the snapshot is missing.
 */
using UnityEngine;

public class UseGameBackground : MonoBehaviour {
  void Start() {
    exSprite sprite = gameObject.GetComponent<exSprite>();
    if (sprite == null) return;

    if (BuildGameBackground.snapshotTexture == null) return;
  
    sprite.renderer.material.mainTexture = BuildGameBackground.snapshotTexture;

    // Height is twice the orthographic size and width is height times aspect; size 320 with aspect
    // 1.5 gives 960 by 640.
    sprite.width = Camera.main.orthographicSize * 2 * Camera.main.aspect;
    sprite.height = Camera.main.orthographicSize * 2;
  }
}
