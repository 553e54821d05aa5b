/*
 * Awake finds the "close" child and picks a news address by system language, with Japanese, Korean
 * and Chinese variants and a default for the rest. Show puts the given texture on the box, plays
 * the show animation, marks the news as read and enables its colliders. It then loops each frame:
 * a click on the box opens the news address and keeps the box open, while the close button or
 * Escape plays the close animation and ends the coroutine.
 */
using UnityEngine;
using System.Collections;

public class NewsBox : MonoBehaviour {
  Transform closeButton;
  string newsUrl = "http://news.example/cytus/news";

  void Awake() {
    closeButton = transform.Find("close");
    
    // Set news url
    if(Application.systemLanguage == SystemLanguage.Japanese){
      newsUrl = "http://news.example/cytus/news/jp";
    } 
    else if(Application.systemLanguage == SystemLanguage.Korean) {
      newsUrl = "http://news.example/cytus/news/kr";
    }
    else if(Application.systemLanguage == SystemLanguage.Chinese) {
      newsUrl = "http://news.example/cytus/news/tw";
    }
  }

  IEnumerator _close() {
    animation.Play("CloseNewsBox");
    while (animation.isPlaying) 
      yield return null;
  }

  public IEnumerator Show(Texture texture) {
    renderer.material.mainTexture = texture;

    animation.Play("ShowNewsBox");
    while (animation.isPlaying) 
      yield return null;

    // Marked as read as soon as the box has appeared, before any input, so closing without opening
    // the address still counts.
    PlayerRecord.hasReadNews = true;
    
    collider.enabled = true;
    closeButton.collider.enabled = true;
    transform.Find("back collider").collider.enabled = true;

    InputWrapper input = InputWrapper.Singleton();
    while (true) {
      yield return null;
      
      if(Input.GetKeyDown(KeyCode.Escape)){
        yield return _close();
        yield break;
      }

      if (input.clickedCollider == collider) {
        Application.OpenURL(newsUrl);
      }      
      else if (input.clickedCollider == closeButton.collider) {
        yield return _close();
        yield break;
      }
    }
  }
}
