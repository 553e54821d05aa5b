/*
 * Selecting the button sets the trigger string of the level text fade and the number sprite fade
 * to "fadein", and deselecting sets both to "disable", so these fade components react to the new
 * string.
 */
using UnityEngine;

public class DifficultyButton : MonoBehaviour {
  public GameObject levelText;
  public GameObject numberSprite;

  public void OnSelect() {
    MFFadeIn fade = levelText.GetComponent<MFFadeIn>();
    fade.triggerString = "fadein";

    MFSpriteFontFadeIn fadeSpriteFont = numberSprite.GetComponent<MFSpriteFontFadeIn>();
    fadeSpriteFont.triggerString = "fadein";
  }

  public void OnDeselect() {
    MFFadeIn fade = levelText.GetComponent<MFFadeIn>();
    fade.triggerString = "disable";

    MFSpriteFontFadeIn fadeSpriteFont = numberSprite.GetComponent<MFSpriteFontFadeIn>();
    fadeSpriteFont.triggerString = "disable";
  }
}
