// The start: does the engine's part for the game screen and no more. It builds what the scene and
// the hold-note prefab would hold, spawns three hold notes from a small chart, moves one finger over
// them and prints the judgements.
using System;
using System.Linq;
using UnityEngine;

public static class GameScreen {
  static void Main() {
    var result = new GameResult();
    var player = Player(HoldNotePrefab());
    var chart = new[] { Hold(0.25f, 1f), Hold(0.5f, 2.5f), Hold(0.75f, 4f) };
    var notes = chart.Select(n => BeatHold.pool.prefab.GetComponent<BeatHold>().Clone(player, result, n, 0.8f)).ToArray();

    // One finger: on the first note before its beat and held past its end, over to the second and
    // lifted halfway through it; the third is never touched.
    Finger(TouchPhase.Began, player, chart[0]);
    while (Time.time < 2.1f) Finger(TouchPhase.Stationary, player, chart[0]);
    while (Time.time < 3f) Finger(TouchPhase.Moved, player, chart[1]);
    Finger(TouchPhase.Ended, player, chart[1]);
    while (notes.Any(n => n.gameObject.activeSelf)) Host.Frame();

    Console.WriteLine("Critical {0}, Perfect {1}, Good {2}, Bad {3}, Miss {4}",
      result.critical, result.perfect, result.good, result.bad, result.miss);
  }

  public static Note Hold(float x, float time) {
    return new Note { type = NoteType.Hold, position = new Vector2(x, 0.5f), time = time, activeTime = time - 0.5f, holdTime = 1f };
  }

  public static void Finger(TouchPhase phase, BasicPlayer player, Note note, int finger = 0) {
    Vector3 at = player.NotePosition(note.position);
    Input.touches = new[] { new Touch { fingerId = finger, phase = phase, position = new Vector2(at.x + Screen.width / 2, at.y + Screen.height / 2) } };
    Host.Frame();
  }

  // A camera whose world units are the screen's pixels, and the player with its song playing.
  public static BasicPlayer Player(GameObject holdNotePrefab) {
    var camera = new GameObject("Main Camera").AddComponent<Camera>();
    camera.orthographicSize = Screen.height / 2;
    camera.transform.position = new Vector3(0, 0, -10);

    var obj = new GameObject("Player");
    obj.SetActive(false);
    obj.AddComponent<AudioSource>();
    var player = obj.AddComponent<BasicPlayer>();
    player.beatHoldPrefab = holdNotePrefab;
    obj.SetActive(true);
    Host.Frame();
    return player;
  }

  // The hold-note prefab: every part that BeatHold and Beat look up, and the clips they play.
  public static GameObject HoldNotePrefab() {
    var note = new GameObject("BeatHold");
    note.SetActive(false);
    Sprite(note, "beat_hold_active", "HoldPressing", "HoldPressing2", "BeatVanish");
    note.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
    note.AddComponent<AudioSource>();
    note.AddComponent<BeatHold>();

    Sprite(Part("Flash", note), null, "BeatFlash", "JudgePerfect", "JudgeGood", "JudgeBad", "JudgeMiss");
    Sprite(Part("Near", note), "near_add", "Explode", "CriticalExplode");
    Sprite(Part("HoldTrack", note), null);
    var lightRoot = Part("LightAddRoot", note);
    Sprite(Part("LightAdd", lightRoot), null);
    Part("LightAdd2", lightRoot);
    Sprite(Part("Shadow", lightRoot), null);
    Part("HoldShadow", note);
    return note;
  }

  static GameObject Part(string name, GameObject parent) {
    var part = new GameObject(name);
    part.transform.parent = parent.transform;
    return part;
  }

  static void Sprite(GameObject obj, string element, params string[] clips) {
    obj.AddComponent<exSprite>().atlas = new exAtlas { elements = new[] { element } };
    if (clips.Length > 0) {
      var animation = obj.AddComponent<exSpriteAnimation>();
      foreach (var clip in clips) animation.clips[clip] = 0.3f;
    }
  }
}
