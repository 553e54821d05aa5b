/*
 * Long-lived object (DontDestroyOnLoad) that fetches price text and a news image and shows the
 * news box. Start sets the local image path and a news address chosen by system language.
 * UpdateNews saves the downloaded image to that path, newsTexture reads it back, and ShowNewsBox
 * creates a NewsBox two units in front of the main camera and destroys it when its Show coroutine
 * ends. Update advances the public worker, which runs coroutines queued on it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

using ICS;

public class NewsManager : MonoBehaviour {
  public GameObject newsBoxPrefab;

  string newsUrl = "https://content.example/news/current.png";
  string priceUrl = "http://content.example/price.txt";

  private string newsFile;
  /// <summary>
  /// MinValue lets the first UpdateNews download at once; being a field, it resets whenever this
  /// object is created again.
  /// </summary>
  private DateTime _nextUpdateDate = DateTime.MinValue;

  public CoroutineExecuter worker = new CoroutineExecuter();

  public Texture newsTexture {
    get {
      if (File.Exists(newsFile) == false) return null;
      // The 4 by 4 size is only a start; LoadImage resizes the texture to the image, and each read
      // builds a new texture from the file.
      var result = new Texture2D(4, 4);
      result.LoadImage(File.ReadAllBytes(newsFile));
      return result;
    }
  }

  void Start() {
    DontDestroyOnLoad(gameObject);
    newsFile = Application.persistentDataPath + "/news.png";
    
    // Set news url
    if(Application.systemLanguage == SystemLanguage.Japanese){
      newsUrl = "https://content.example/news/jp/current.png";
    } 
    else if(Application.systemLanguage == SystemLanguage.Korean) {
      newsUrl = "https://content.example/news/kr/current.png";
    }
    else if(Application.systemLanguage == SystemLanguage.Chinese) {
      newsUrl = "https://content.example/news/tw/current.png";
    }
  }

  void Update() {
    worker.Update();
  }

  public IEnumerator UpdatePrice() {
    if (Application.internetReachability == NetworkReachability.NotReachable) yield break;
    WWW www = new WWW(priceUrl);
    while (www.isDone == false) yield return null;
    if (www.error == null) {
      // The first line of the response is the chapter price and the second the song price.
      var split = www.text.Split('\n');
      PlayerRecord.chapterPrice = split[0];
      PlayerRecord.songPrice = split[1];
    }
  }

  public IEnumerator UpdateNews() {
    if (Application.internetReachability == NetworkReachability.NotReachable) yield break;
    if (PlayerRecord.hasReadNews == true) yield break;
    if (DateTime.Now < _nextUpdateDate) yield break;

    WWW www = new WWW(newsUrl);
    while (www.isDone == false) yield return null;
    // Error responses and images smaller than 256 pixels in either dimension are not saved and
    // leave the next download date unchanged.
    if (www.error != null || www.texture.width < 256 || www.texture.height < 256) yield break;
    File.WriteAllBytes(newsFile, www.bytes);
    Debug.Log("Save news: " + newsFile);
    // After a saved download, further calls skip the network for one day.
    _nextUpdateDate = DateTime.Now.AddDays(1);
  }

  public IEnumerator ShowNewsBox() {
    if (PlayerRecord.hasReadNews == true) yield break;

    var pos       = Camera.main.transform.position + Vector3.forward * 2;
    var rot       = Quaternion.identity;
    var box       = Instantiate(newsBoxPrefab, pos, rot) as GameObject;
    yield return box.GetComponent<NewsBox>().Show(newsTexture);
    Destroy(box);
  }
}
