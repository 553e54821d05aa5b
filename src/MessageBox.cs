/*
 * The static Show methods load the "MessageBox" prefab one unit in front of the main camera and
 * wait each frame until its worker reports finished. On the instance, Start queues the main
 * coroutine on a CoroutineExecuter that Update advances: it scales the box, plays the show
 * animation, enables the buttons, waits for a choice, plays the button and hide animations, then
 * destroys its own game object. The choice is left in the static result, which each creation
 * resets to None. A message-only box hides both buttons and closes on a click on the box itself.
 */
using UnityEngine;
using System.Collections;
using ICS;

public class MessageBox : MonoBehaviour {

  public Transform leftButton;
  public Transform rightButton;
  public exSpriteFont message;

  private bool messageOnly = false;
  private ButtonLabel leftValue;
  private ButtonLabel rightValue;

  /// <summary>
  /// Static so callers can read the choice after the box is gone; only one box's answer is held at
  /// a time.
  /// </summary>
  public static ButtonLabel result = ButtonLabel.None;
  
  private CoroutineExecuter _worker = new CoroutineExecuter();
  public bool finished
  {
    get { return _worker.finished; }
  }

  void Start () {
    _worker += _mainCoroutine();
  }

  void Update () {
    _worker.Update();
  }

  private static MessageBox _create(string message) {
    var prefab      = Resources.Load("MessageBox");
    var pos         = Camera.main.transform.position;
    var rot         = Quaternion.identity;
    var instance    = Instantiate(prefab, pos + Vector3.forward, rot) as GameObject;
    var script      = instance.GetComponent<MessageBox>();

    // Starts as message-only; the two-button overload switches this off and fills in the button
    // values.
    script.messageOnly = true;
    script.message.text = message;
    result = ButtonLabel.None;
    return script;
  }

  private static MessageBox _create(string message, ButtonLabel left, ButtonLabel right) {
    var script = _create(message);
    script.messageOnly = false;
    script.leftValue = left;
    script.rightValue = right;
    return script;
  }

  public static IEnumerator Show(string message) {
    var box = _create(message);
    // Yields before the first check of finished, giving the new instance's Start a frame to queue
    // its coroutine.
    do {
      yield return null;
    } while (box.finished == false);
    Destroy(box);
  }

  public static IEnumerator Show(string message, ButtonLabel left, ButtonLabel right) {
    var box = _create(message, left, right);
    do {
      yield return null;
    } while (box.finished == false);
    Destroy(box);
  }

  private void _init() {
    collider.enabled = true;
    // Scales relative to an orthographic size of 320; a size of 480 gives a scale of 1.5.
    if (Camera.main.orthographicSize != 320f) {
      transform.localScale = Vector3.one * (Camera.main.orthographicSize / 320f);
    }
    
    if (messageOnly) {
      leftButton.gameObject.SetActive(false);
      rightButton.gameObject.SetActive(false);
    }
    else {
      SetButtonSprite(leftButton.GetComponent<exSprite>(), leftValue);
      SetButtonSprite(rightButton.GetComponent<exSprite>(), rightValue);
    }
  }

  private IEnumerator _mainCoroutine() {
    _init();
    animation.Play("ShowMessageBox");
    while(animation.isPlaying)
      yield return null;

    // Button colliders are enabled only after the show animation ends, so clicks during it find
    // nothing.
    leftButton.collider.enabled = true;
    rightButton.collider.enabled = true;
    
    yield return _processInput();

    leftButton.collider.enabled = false;
    rightButton.collider.enabled = false;

    if (messageOnly == false) {
      // After Escape, result is None, so both buttons fade out unless one of them carries None.
      leftButton.animation.Play((result == leftValue) ? "ButtonSelected" : "ButtonFadeout");
      rightButton.animation.Play((result == rightValue) ? "ButtonSelected" : "ButtonFadeout");
    }
    animation.Play("HideMessageBox");
    while(animation.isPlaying)
      yield return null;
    collider.enabled = false;
    Destroy(this.gameObject);
  }

  /// <summary>
  /// Each pass yields one frame before reading input. Escape gives None, the left or right button
  /// gives that button's value, and other clicks keep waiting.
  /// </summary>
  private IEnumerator _processInput() {
    var input = InputWrapper.Singleton();
    while (true) {
      yield return null;
      if (Input.GetKeyDown(KeyCode.Escape)) {
        result = ButtonLabel.None;
        yield break;
      }

      if (input.clickedCollider == null) {
        continue;
      }

      var clicked = input.clickedCollider.transform;
      if (clicked == leftButton) {
        result = leftValue;
        yield break;
      }

      if (clicked == rightButton) {
        result = rightValue;
        yield break;
      }

      // A click on the box body closes only a message-only box.
      if (clicked == this.transform && messageOnly == true) {
        result = ButtonLabel.None;
        yield break;
      }
    }
  }

  /// <summary>
  /// Maps No, Ok, Yes and Later to sprites of those names in the button's atlas; any other label
  /// leaves the sprite as it is.
  /// </summary>
  private static void SetButtonSprite(exSprite sprite, ButtonLabel type) {
    switch (type) {
      case ButtonLabel.No:
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("btn_no"), false);
        break;
        
      case ButtonLabel.Ok:
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("btn_ok"), false);
        break;

      case ButtonLabel.Yes:
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("btn_yes"), false);
        break;
        
      case ButtonLabel.Later:
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("btn_later"), false);
        break;
    }
  }
}
