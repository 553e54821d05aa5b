using UnityEngine;
using System;

/// <summary>
/// The game screen's player: plays the song that times the notes, sweeps the scan line over the
/// play area and places the notes on it.
/// </summary>
public class BasicPlayer : MonoBehaviour {
  public GameObject beatHoldPrefab;
  public float bpm = 120f;
  /// <summary>Seconds the scan line takes to sweep the play area once.</summary>
  public float pageTime = 2f;
  /// <summary>The play area in world units; chart positions run 0 to 1 across it.</summary>
  public Rect playArea = new Rect(-400f, -240f, 800f, 480f);
  public bool paused;

  void Awake() {
    BeatHold.pool.prefab = beatHoldPrefab;
    InputWrapper.Singleton();
  }

  void Start() {
    audio.Play();
  }

  public float AudioTime() {
    return audio.time;
  }

  /// <summary>1 on each beat, falling to 0 just before the next.</summary>
  public float BeatPhase() {
    float beats = AudioTime() * bpm / 60f;
    return 1f - (beats - (float)Math.Floor(beats));
  }

  /// <summary>The scan line sweeps up on even pages and down on odd ones.</summary>
  public void BarPosition(out float y) {
    float pages = AudioTime() / pageTime;
    float part = pages - (float)Math.Floor(pages);
    if ((int)pages % 2 == 1) {
      part = 1f - part;
    }
    y = playArea.y + part * playArea.height;
  }

  public Vector3 NotePosition(Vector2 p) {
    return new Vector3(playArea.x + p.x * playArea.width, playArea.y + p.y * playArea.height, 0f);
  }
}
