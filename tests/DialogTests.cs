/*
 * Builds the message box as a prefab in the constructor, then drives MessageBox.Show and
 * UpperPanel frame by frame through Scene. The tests check which taps and keys end the box, which
 * labels and clips the buttons get, and how the score panel fades in. Every clip made by Clips
 * lasts 0.5 s, so a wait of 0.6 s lets a show or hide clip end, while 0.1 s leaves it playing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DialogTests : SceneTest {
  /// <summary>
  /// Element maps a button's sprite index back to one of these names, which is how the tests read
  /// the label a button shows.
  /// </summary>
  exAtlas _buttons = new exAtlas { elements = new[] { "btn_ok", "btn_yes", "btn_no", "btn_later" } };

  // The message box prefab, as the scene asset holds it, with its buttons at (-100, -100) and
  // (100, -100) and its body around (0, 0).
  public DialogTests() {
    Scene.Camera();
    var box = Scene.Box("MessageBox", 0, 0, 400);
    box.SetActive(false);
    box.AddComponent<Animation>().clips = Clips("ShowMessageBox", "HideMessageBox");
    var script = box.AddComponent<MessageBox>();
    script.leftButton = Button(box, -100);
    script.rightButton = Button(box, 100);
    var message = new GameObject("message");
    message.transform.parent = box.transform;
    script.message = message.AddComponent<exSpriteFont>();
    Resources.prefabs["MessageBox"] = box;
  }

  static Dictionary<string, float> Clips(params string[] names) {
    var clips = new Dictionary<string, float>();
    foreach (var name in names) clips[name] = 0.5f;
    return clips;
  }

  Transform Button(GameObject box, float x) {
    var button = Scene.Box("button", x, -100);
    button.transform.parent = box.transform;
    // A z of -1 puts the button in front of the body along z, and the body's 400-unit collider
    // also spans the button's spot.
    button.transform.localPosition = new Vector3(x, -100, -1);
    button.GetComponent<Collider>().enabled = false;
    button.AddComponent<exSprite>().atlas = _buttons;
    button.AddComponent<Animation>().clips = Clips("ButtonSelected", "ButtonFadeout");
    return button.transform;
  }

  static string Element(Transform button) {
    var sprite = button.GetComponent<exSprite>();
    return sprite.atlas.elements[sprite.index];
  }

  [Fact]
  public void TheTappedButtonEndsTheBoxOnceItIsShown() {
    var worker = Scene.Run(0.1f, MessageBox.Show("Sure?", ButtonLabel.Yes, ButtonLabel.No));
    var box = GameObject.Find("MessageBox").GetComponent<MessageBox>();
    Assert.Equal("Sure?", box.message.text);
    Assert.Equal("btn_yes", Element(box.leftButton));
    Assert.Equal("btn_no", Element(box.rightButton));

    // This tap comes 0.1 s into the 0.5 s show clip and is expected to be ignored: half a second
    // later the worker is still running.
    Scene.Tap(-100, -100);
    Scene.Run(0.5f, worker.Update);
    Assert.False(worker.finished);
    // Once the show clip has ended, the same tap picks the left button, Yes; the chosen button
    // plays ButtonSelected and the other fades out.
    Scene.Tap(-100, -100);
    Scene.Run(0.1f, worker.Update);
    Assert.Equal(ButtonLabel.Yes, MessageBox.result);
    Assert.Equal("ButtonSelected", box.leftButton.animation.clip);
    Assert.Equal("ButtonFadeout", box.rightButton.animation.clip);
    // 0.6 s covers the 0.5 s hide clip, after which the box object is expected to be destroyed.
    Scene.Run(0.6f, worker.Update);
    Assert.True(worker.finished);
    Assert.True(box.gameObject == null);
  }

  [Fact]
  public void AMessageOnlyBoxClosesOnATapOnItsBody() {
    var worker = Scene.Run(0.6f, MessageBox.Show("Hello"));
    var box = GameObject.Find("MessageBox").GetComponent<MessageBox>();
    Assert.False(box.leftButton.gameObject.activeSelf);
    Assert.False(box.rightButton.gameObject.activeSelf);
    // (0, 100) lies on the 400-unit body and not on a button, and it ends a box that has no
    // buttons with the result None.
    Scene.Tap(0, 100);
    Scene.Run(0.6f, worker.Update);
    Assert.True(worker.finished);
    Assert.Equal(ButtonLabel.None, MessageBox.result);
  }

  [Fact]
  public void EscapeClosesTheBoxWithNone() {
    var worker = Scene.Run(0.6f, MessageBox.Show("Sure?", ButtonLabel.Yes, ButtonLabel.No));
    Input.keysDown.Add(KeyCode.Escape);
    Scene.Run(0.6f, worker.Update);
    Assert.True(worker.finished);
    Assert.Equal(ButtonLabel.None, MessageBox.result);
  }

  [Fact]
  public void ThePanelFadesInTheLastScoreAndBadgeItWasGiven() {
    var panel = new GameObject("panel");
    panel.SetActive(false);
    var upper = panel.AddComponent<UpperPanel>();
    upper.scoreSprite = new GameObject("score").AddComponent<exSpriteFont>();
    upper.scoreSprite.gameObject.AddComponent<MFSpriteFontFadeIn>().triggerString = "fadein";
    upper.tpSprite = new GameObject("tp").AddComponent<exSpriteFont>();
    upper.badgeSprite = new GameObject("badge").AddComponent<exSprite>();
    upper.badgeSprite.gameObject.AddComponent<Renderer>();
    upper.badgeSprite.gameObject.AddComponent<MFFadeIn>().triggerString = "fadein";
    upper.evalAtlas = new exAtlas { elements = new[] { "badge_all_perfect", "badge_full_combo" } };
    panel.SetActive(true);

    // A None evaluation is expected to leave the badge hidden; the second call then replaces
    // score, rate and badge before the 0.7 s of fade-in.
    upper.SetScoreAndBadge(1, Eval.None, 1f);
    Host.Frame();
    Assert.False(upper.badgeSprite.renderer.enabled);
    Assert.False(upper.finished());
    upper.SetScoreAndBadge(12345, Eval.FullCombo, 98.5f);
    Scene.Run(0.2f);
    Assert.False(upper.finished());
    Scene.Run(0.5f);
    Assert.True(upper.finished());
    // 12345 is expected padded to six digits, and 98.5 shown with two decimals.
    Assert.Equal("012345", upper.scoreSprite.text);
    Assert.Equal("TP 98.50%", upper.tpSprite.text);
    Assert.Equal("badge_full_combo", upper.evalAtlas.elements[upper.badgeSprite.index]);
    Assert.True(upper.badgeSprite.renderer.enabled);
    Assert.Equal(1f, upper.badgeSprite.color.a);
    Assert.Equal(1f, upper.scoreSprite.topColor.a);
  }
}
