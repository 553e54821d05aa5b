/*
 * Plays hold notes against a BasicPlayer and its audio clock, moving a finger on them frame by
 * frame. The tests check how a hold is judged, what the note shows while it grows and is held, how
 * it returns to the pool, and how it reacts to a missing vibrator and to pausing. Notes come from
 * the pool's prefab through Clone, and they report to _result unless given their own GameResult.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HoldNoteTests : SceneTest {
  BasicPlayer _player;
  GameResult _result = new GameResult();

  public HoldNoteTests() {
    _player = GameScreen.Player(GameScreen.HoldNotePrefab());
    AndroidJavaObject.hasVibrator = true;
  }

  // The track grows 2 units a second.
  BeatHold Spawn(Note note, GameResult result = null) {
    return BeatHold.pool.prefab.GetComponent<BeatHold>().Clone(_player, result ?? _result, note, 0.8f);
  }

  /// <summary>
  /// Runs whole frames, so it stops at the first frame at or past audioTime and may pass it by up
  /// to a frame.
  /// </summary>
  void RunTo(float audioTime) {
    while (_player.AudioTime() < audioTime) Host.Frame();
  }

  // Rests a finger on the note from 0.2 s before its beat and lifts it after that share of the hold;
  // the hold starts only at the beat.
  void HoldFor(BeatHold beat, Note note, float share) {
    RunTo(note.time - 0.2f);
    GameScreen.Finger(TouchPhase.Began, _player, note);
    Rest(note, note.time - 0.02f);
    // Even with the finger down, no sprite clip has started on the note before its beat.
    Assert.Null(Part<exSpriteAnimation>(beat).clip);
    Rest(note, note.time + share * note.holdTime);
    GameScreen.Finger(TouchPhase.Ended, _player, note);
  }

  static T Part<T>(BeatHold note, params string[] path) where T : Component {
    Transform part = note.transform;
    foreach (var name in path) part = part.Find(name);
    return part.GetComponent<T>();
  }

  [Fact]
  public void AHoldIsJudgedByTheShareHeld() {
    var shares = new[] { 1.2f, 0.8f, 0.6f, 0.4f, 0.2f };
    var results = new List<GameResult>();
    var notes = new List<BeatHold>();
    for (int i = 0; i < shares.Length; i++) {
      results.Add(new GameResult());
      // As the other tests show, Hold takes the hold length and then the beat time: note i has its
      // beat at 1 + 2i s and lasts 0.1 + 0.2i s.
      notes.Add(Spawn(GameScreen.Hold(0.1f + 0.2f * i, 1 + 2 * i), results[i]));
    }
    Spawn(GameScreen.Hold(0.5f, 11f));

    for (int i = 0; i < shares.Length; i++) HoldFor(notes[i], GameScreen.Hold(0.1f + 0.2f * i, 1 + 2 * i), shares[i]);
    // The extra note at 11 s is never touched; it is expected to count as a miss between 0.25 and
    // 0.35 s after its beat.
    RunTo(11.25f);
    Assert.Equal(0, _result.miss);
    RunTo(11.35f);
    Assert.Equal(1, _result.miss);

    // Shares of 1.2, 0.8, 0.6, 0.4 and 0.2 of the hold give one critical, one perfect, one good,
    // one bad and one miss; only the first three play an explosion on Near.
    Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { results[0].critical, results[1].perfect, results[2].good, results[3].bad, results[4].miss });
    var explosions = notes.ConvertAll(n => Part<exSpriteAnimation>(n, "Near").clip);
    Assert.Equal(new[] { "CriticalExplode", "Explode", "Explode", null, null }, explosions);
    // Each press and each release vibrates.
    Assert.Equal(Enumerable.Repeat(50L, 10), AndroidJavaObject.vibrations);
  }

  [Fact]
  public void AJudgedNoteVanishesIntoThePoolAndIsReusedFresh() {
    var first = Spawn(GameScreen.Hold(0.5f, 1f));
    RunTo(1.35f);
    Assert.Equal("BeatVanish", Part<exSpriteAnimation>(first).clip);
    Assert.True(first.gameObject.activeSelf);
    RunTo(1.7f);
    Assert.False(first.gameObject.activeSelf);

    var result = new GameResult();
    var second = Spawn(GameScreen.Hold(0.5f, 2.5f), result);
    // The pool hands back the very object that vanished, with its track shrunk to 0. Its miss goes
    // to the new result, so _result still holds only the first note's miss.
    Assert.Same(first, second);
    Assert.Equal(0f, Part<exSprite>(second, "HoldTrack").scale.y);
    RunTo(3f);
    Assert.Equal(1, result.miss);
    Assert.Equal(1, _result.miss);
  }

  [Fact]
  public void WithoutAVibratorClickSoundIsSavedOffAndTheNextNoteIsMuted() {
    AndroidJavaObject.hasVibrator = false;
    var note = GameScreen.Hold(0.5f, 1f);
    HoldFor(Spawn(note), note, 1.1f);
    Assert.Equal(ClickSoundOption.Off, PlayerRecord.clickSound);

    AndroidJavaObject.hasVibrator = true;
    note = GameScreen.Hold(0.2f, 3f);
    var next = Spawn(note);
    // The first hold saved click sound as Off, so the next note starts with its audio off and does
    // not vibrate even though a vibrator is back.
    Assert.False(next.audio.enabled);
    HoldFor(next, note, 1.1f);
    Assert.Empty(AndroidJavaObject.vibrations);
    Assert.Equal(ClickSoundOption.Off, PlayerRecord.clickSound);
  }

  /// <summary>
  /// The loop ends only when the audio time moves, so it counts on each Finger call running a
  /// frame.
  /// </summary>
  void Rest(Note note, float until) {
    while (_player.AudioTime() < until) GameScreen.Finger(TouchPhase.Stationary, _player, note);
  }

  [Fact]
  public void TheTrackGrowsTheNoteLightsUpAtItsBeatAndWhileHeldFollowsTheScanLine() {
    var chart = GameScreen.Hold(0.5f, 1.5f);
    var note = Spawn(chart);
    var track = Part<exSprite>(note, "HoldTrack");
    var near = Part<exSprite>(note, "Near");
    var shadow = Part<exSprite>(note, "LightAddRoot", "Shadow");
    RunTo(0.25f);
    // 0.25 s of growth at 2 units a second gives about 0.5.
    Assert.InRange(track.scale.y, 0.4f, 0.6f);
    RunTo(1.3f);
    GameScreen.Finger(TouchPhase.Began, _player, chart);
    Rest(chart, 1.4f);
    Assert.Equal(2f, track.scale.y);
    Assert.False(near.gameObject.activeSelf);

    Rest(chart, 1.5f);
    Assert.InRange(note.transform.position.z, -70f, 0f);
    Assert.True(near.gameObject.activeSelf);
    Assert.Equal(1f, near.color.r);
    Rest(chart, 1.55f);
    Assert.InRange(shadow.scale.y, 0.1f, 1.5f);
    Rest(chart, 1.64f);
    Assert.Equal(1f, near.color.r);
    Rest(chart, 1.69f);
    // Near stays at full red until about 0.14 s past the beat and is dimming by 0.19 s.
    Assert.InRange(near.color.r, 0.5f, 0.95f);
    Rest(chart, 2f);
    Assert.Equal(1.6f, shadow.scale.y);
    float bar;
    _player.BarPosition(out bar);
    // The last argument is an absolute tolerance: the light root must be within 0.5 of the scan
    // line's height.
    Assert.Equal(bar, Part<Transform>(note, "LightAddRoot").position.y, 0.5f);
  }

  [Fact]
  public void PausingStopsTheTrackKeepsTheHoldAndPausesTheSpriteAnimation() {
    var chart = GameScreen.Hold(0.5f, 1f);
    var note = Spawn(chart);
    var track = Part<exSprite>(note, "HoldTrack");
    var animation = Part<exSpriteAnimation>(note);
    RunTo(0.2f);
    _player.paused = true;
    float grown = track.scale.y;
    RunTo(0.5f);
    Assert.Equal(grown, track.scale.y);

    _player.paused = false;
    RunTo(0.9f);
    GameScreen.Finger(TouchPhase.Began, _player, chart);
    Rest(chart, 1.2f);
    note.gameObject.SendMessage("OnApplicationPause", true);
    Assert.False(animation.IsPaused());
    note.gameObject.SendMessage("OnApplicationPause", false);
    Assert.True(animation.IsPaused());
    note.Resume();
    Assert.False(animation.IsPaused());
    note.gameObject.SendMessage("OnApplicationFocus", false);
    Assert.True(animation.IsPaused());

    // The game pauses in the frame of a touch, and the finger is lifted while it is paused.
    note.TouchMove(Vector2.one);
    _player.paused = true;
    RunTo(2.2f);
    // Lifting the finger while paused is still expected to judge the hold critical.
    Assert.Equal(1, _result.critical);
  }
}
