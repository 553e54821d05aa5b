/*
 * Checks screen components one at a time, each on its own objects: the logo's fade and level load,
 * tap counting and sliding on the cover buttons, scale cancelling, the lock button's press colour,
 * the difficulty button's fade gate, the result background's zoom and the game background's
 * snapshot. Every test builds just the parts a component reads and runs frames through Scene or
 * Host.
 */
using System.Collections;
using System.Collections.Generic;
using ICS;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest {
  [Fact]
  public void LogoFadesInStaysOneSecondThenLoadsTheLogoLevel() {
    var logo = new GameObject("logo");
    var sprite = logo.AddComponent<exSprite>();
    logo.AddComponent<MFFadeIn>().triggerString = "fadein";
    logo.AddComponent<lorrinixLogo>();

    // The fade-in is done by 0.58 s, and the level loads between 1.48 and 1.68 s, about a second
    // after it.
    Scene.Run(0.58f);
    Assert.Equal(1f, sprite.color.a);
    Scene.Run(0.9f);
    Assert.Null(Application.loadedLevelName);
    Scene.Run(0.2f);
    Assert.Equal("Logo", Application.loadedLevelName);
  }

  [Fact]
  public void ClickButtonCountsTapsThatFollowWithinHalfASecond() {
    Scene.Camera();
    var button = Scene.Box("cover").AddComponent<CoverClickButton>();
    Scene.Tap(0, 0);
    Scene.Run(0.3f);
    // The second tap comes 0.3 s after the first, inside the half second, so the count reaches 2;
    // half a second with no tap resets it to 0.
    Scene.Tap(10, 10);
    Assert.Equal(2, button.clickCount);
    Scene.Run(0.6f);
    Assert.Equal(0, button.clickCount);
  }

  [Fact]
  public void SlideOverAButtonShowsTheNextWhichHidesAgain() {
    Scene.Camera();
    var next = Scene.Box("next", 200);
    next.SetActive(false);
    var nextButton = next.AddComponent<CoverSlideButton>();
    var head = Scene.Box("head").AddComponent<CoverSlideButton>();
    head.isHeadButton = true;
    head.nextActiveButton = nextButton;

    Scene.Touch(TouchPhase.Began, 0, 0);
    Assert.True(head.isTouched);
    Assert.True(next.activeSelf);
    // The move lands on the next button at x 200, which the head's touch had just shown.
    Scene.Touch(TouchPhase.Moved, 200, 0);
    Assert.True(nextButton.isTouched);
    Scene.Run(0.2f);
    Assert.False(next.activeSelf);
    Assert.True(head.gameObject.activeSelf);
  }

  [Fact]
  public void PreserveScaleCancelsTheParentsScale() {
    var parent = new GameObject("parent");
    parent.transform.localScale = new Vector3(2, 2, 1);
    var cover = new GameObject("cover");
    cover.transform.parent = parent.transform;
    cover.AddComponent<CoverPreserveScale>();
    Host.Frame();
    // The parent's scale of 2 is cancelled by a local scale of 0.5, giving a world scale of 1.
    Assert.Equal(0.5f, cover.transform.localScale.x);
    Assert.Equal(0.5f, cover.transform.localScale.y);
  }

  [Fact]
  public void LockBoardButtonShowsItsPressColourWhileTouched() {
    Scene.Camera();
    InputWrapper.Singleton();
    var box = Scene.Box("lock");
    var sprite = box.AddComponent<exSprite>();
    var button = box.AddComponent<LockBoardButton>();
    button.pressColor = new Color(0.5f, 0.5f, 0.5f, 1);
    Host.Frame();

    Scene.Touch(TouchPhase.Began, 0, 0);
    Assert.Equal(button.pressColor, sprite.color);
    Scene.Touch(TouchPhase.Ended, 0, 0);
    Assert.Equal(Color.white, sprite.color);
  }

  [Fact]
  public void DifficultyButtonLetsOnlyTheSelectedTextFadeIn() {
    var level = new GameObject("level");
    var levelSprite = level.AddComponent<exSprite>();
    level.AddComponent<MFFadeIn>();
    var number = new GameObject("number");
    var font = number.AddComponent<exSpriteFont>();
    number.AddComponent<MFSpriteFontFadeIn>();
    var button = new GameObject("button").AddComponent<DifficultyButton>();
    button.levelText = level;
    button.numberSprite = number;
    // All three colours start at alpha 0.25, so a fade that ran would raise them to 1.
    levelSprite.color = font.topColor = font.botColor = new Color(1, 1, 1, 0.25f);

    button.OnSelect();
    button.OnDeselect();
    // Deselected again before the trigger, the button lets neither fade run: both end within 0.1 s
    // and the alphas stay 0.25.
    Assert.True(Scene.Run(0.1f, MFHelper.Trigger(level, "fadein") + MFHelper.Trigger(number, "fadein")).finished);
    Assert.Equal(0.25f, levelSprite.color.a);
    Assert.Equal(0.25f, font.topColor.a);

    button.OnSelect();
    Scene.Run(0.6f, MFHelper.Trigger(level, "fadein") + MFHelper.Trigger(number, "fadein"));
    Assert.Equal(1f, levelSprite.color.a);
    Assert.Equal(1f, font.topColor.a);
    Assert.Equal(1f, font.botColor.a);
  }

  [Fact]
  public void ResultBackgroundZoomsFromOneToOnePointTwo() {
    var background = new GameObject("background").AddComponent<ResultBackground>();
    background.StartCoroutine(background.Show(null));
    for (int i = 0; i < 300; i++) Host.Frame();
    // The precision 3 here rounds both values to three decimals, while the later check uses an
    // absolute tolerance of 0.001.
    Assert.Equal(1.15f, background.transform.localScale.x, 3);
    for (int i = 0; i < 200; i++) Host.Frame();
    Assert.Equal(1.2f, background.transform.localScale.x, 0.001f);
  }

  [Fact]
  public void GameBackgroundShowsTheSnapshotStretchedToTheView() {
    Scene.Camera();
    // The snapshot is static, so it is cleared to keep an earlier test's texture out.
    BuildGameBackground.snapshotTexture = null;
    var untouched = new GameObject("untouched").AddComponent<exSprite>();
    untouched.gameObject.AddComponent<Renderer>();
    untouched.gameObject.AddComponent<UseGameBackground>();
    new GameObject("game").AddComponent<BuildGameBackground>();
    Host.Frame();
    Assert.Null(untouched.renderer.material.mainTexture);
    // The first user, made before the snapshot existed, is expected to get no texture and keep a
    // width of 0.
    Assert.Equal(0f, untouched.width);

    var sprite = new GameObject("background").AddComponent<exSprite>();
    sprite.gameObject.AddComponent<Renderer>();
    sprite.gameObject.AddComponent<UseGameBackground>();
    Host.Frame();
    Assert.Same(BuildGameBackground.snapshotTexture, sprite.renderer.material.mainTexture);
    Assert.Equal(960, BuildGameBackground.snapshotTexture.width);
    // A user added after the snapshot gets that texture and a size of 960 by 640, the view of the
    // camera with orthographic size 320.
    Assert.Equal(960f, sprite.width);
    Assert.Equal(640f, sprite.height);
  }
}
