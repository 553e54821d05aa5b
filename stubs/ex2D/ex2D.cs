// A stand-in for the ex2D sprite plug-in, not the plug-in: sprites keep what they would draw,
// animations keep their time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class exAtlas : ScriptableObject {
  public string[] elements;
  public int GetIndexByName(string name) { return Array.IndexOf(elements, name); }
}

public class exSprite : MonoBehaviour {
  public exAtlas atlas;
  public int index;
  public Vector2 scale = Vector2.one;
  public Color color = Color.white;
  public float width, height;

  public exSpriteAnimation spanim { get { return GetComponent<exSpriteAnimation>(); } }

  public void SetSprite(exAtlas atlas, int index, bool useTextureOffset = false) {
    this.atlas = atlas;
    this.index = index;
  }
}

public class exSpriteFont : MonoBehaviour {
  public string text;
  public Color topColor = Color.white, botColor = Color.white;
}

// Clips by name with their lengths; the one last played or set is kept in clip.
public class exSpriteAnimation : MonoBehaviour {
  public Dictionary<string, float> clips = new Dictionary<string, float>();
  public string clip;
  float _start, _length, _pausedAt = -1;

  float elapsed { get { return _pausedAt >= 0 ? _pausedAt : Time.time - _start; } }

  public void Play(string name) {
    clip = name;
    _start = Time.time;
    _length = clips[name];
    _pausedAt = -1;
  }

  public void SetFrame(string name, int frame) {
    clip = name;
    _length = 0;
    _pausedAt = -1;
  }

  public bool IsPlaying() { return elapsed < _length; }
  public bool IsPaused() { return _pausedAt >= 0; }
  public void Pause() { _pausedAt = elapsed; }
  public void Resume() {
    _start = Time.time - _pausedAt;
    _pausedAt = -1;
  }
}
