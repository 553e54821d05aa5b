/*
 * Serves the news content from an HttpListener on a free loopback port, which the WWW class
 * reaches through WWW_HOSTS, and points the game's saved data at a fresh temporary folder. Each
 * test hands a NewsManager coroutine to its worker and runs frames until it ends. It then checks
 * the requests counted, what PlayerRecord holds, the saved image and the news box on screen.
 * Dispose closes the listener and deletes the folder.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class NewsTests : SceneTest, IDisposable {
  // The content server's files, served on this machine.
  Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
  /// <summary>
  /// Counted on the listener's callback threads, hence Interlocked.
  /// </summary>
  int _requests;
  HttpListener _server = new HttpListener();
  NewsManager _manager;
  string _data = Path.Combine(Path.GetTempPath(), "news-test-" + Guid.NewGuid());

  public NewsTests() {
    // Binding port 0 lets the system pick a free port; the TCP listener is stopped again so
    // HttpListener can take that port.
    var free = new TcpListener(IPAddress.Loopback, 0);
    free.Start();
    string address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
    free.Stop();
    _server.Prefixes.Add(address);
    _server.Start();
    _server.BeginGetContext(Serve, null);
    Environment.SetEnvironmentVariable("WWW_HOSTS", "content.example=" + address);

    Directory.CreateDirectory(_data);
    Application.persistentDataPath = _data;
    Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    Scene.Camera();
    _manager = new GameObject("NewsManager").AddComponent<NewsManager>();
    _manager.newsBoxPrefab = NewsBoxPrefab();
    Host.Frame();
  }

  public void Dispose() {
    _server.Close();
    Directory.Delete(_data, true);
  }

  void Serve(IAsyncResult call) {
    HttpListenerContext context;
    try {
      context = _server.EndGetContext(call);
    } catch (ObjectDisposedException) {
      return;
    }
    // The next accept starts before this request is answered. Once Dispose closes the listener,
    // EndGetContext throws ObjectDisposedException and the chain ends.
    _server.BeginGetContext(Serve, null);
    Interlocked.Increment(ref _requests);
    byte[] body;
    if (_files.TryGetValue(context.Request.Url.AbsolutePath, out body)) {
      context.Response.OutputStream.Write(body, 0, body.Length);
    } else {
      // A missing path answers 404, which EnsureSuccessStatusCode in the WWW class turns into an
      // error.
      context.Response.StatusCode = 404;
    }
    context.Response.Close();
  }

  // The header of a PNG of that size.
  static byte[] Png(int width, int height) {
    // The PNG signature and the start of the IHDR chunk come first, then the width at byte 16 and
    // the height at byte 20, big-endian as PNG stores them; with no pixel data, only the size can
    // be read.
    var png = new byte[24];
    Encoding.ASCII.GetBytes("\u0089PNG\r\n\u001a\n\0\0\0\rIHDR").CopyTo(png, 0);
    BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(16), width);
    BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(20), height);
    return png;
  }

  void Finish(System.Collections.IEnumerator coroutine) {
    _manager.worker += coroutine;
    // Waits at most 5 s of wall time, sleeping 1 ms a frame so the HTTP request can complete; a
    // timeout is not reported here but by the asserts that follow.
    for (var clock = Stopwatch.StartNew(); !_manager.worker.finished && clock.ElapsedMilliseconds < 5000;) {
      Host.Frame();
      Thread.Sleep(1);
    }
  }

  // The news box prefab, as the scene asset holds it: the banner around (0, 0), its close button at
  // (150, 100) and a collider behind them.
  static GameObject NewsBoxPrefab() {
    var banner = Scene.Box("NewsBox", 0, 0, 250);
    banner.SetActive(false);
    banner.AddComponent<Renderer>();
    banner.AddComponent<Animation>().clips = new Dictionary<string, float> { { "ShowNewsBox", 0.5f }, { "CloseNewsBox", 0.5f } };
    banner.AddComponent<NewsBox>();
    foreach (var part in new[] { Scene.Box("close", 150, 100, 40), Scene.Box("back collider", 0, 0, 2000) }) {
      part.transform.parent = banner.transform;
      // The close button moves to z -1, in front of the banner, and the screen-wide back collider
      // moves to z +1, behind it.
      part.transform.localPosition = part.transform.localPosition + new Vector3(0, 0, part.name == "close" ? -1 : 1);
      part.GetComponent<Collider>().enabled = false;
    }
    banner.GetComponent<Collider>().enabled = false;
    return banner;
  }

  [Fact]
  public void UpdatePriceReadsTheTwoLinesOfThePriceList() {
    _files["/price.txt"] = Encoding.UTF8.GetBytes("$2.99\n$0.99");
    // With no network, no request is made and the price stays empty.
    Application.internetReachability = NetworkReachability.NotReachable;
    Finish(_manager.UpdatePrice());
    Assert.Equal(0, _requests);
    Assert.Equal("", PlayerRecord.chapterPrice);

    Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    Finish(_manager.UpdatePrice());
    Assert.Equal("$2.99", PlayerRecord.chapterPrice);
    Assert.Equal("$0.99", PlayerRecord.songPrice);
  }

  [Fact]
  public void UpdateNewsSavesOnlyALargeEnoughUnreadImageAndThenWaitsADay() {
    string saved = Path.Combine(_data, "news.png");
    _files["/news/current.png"] = Png(300, 256);
    PlayerRecord.hasReadNews = true;
    Finish(_manager.UpdateNews());
    Assert.Equal(0, _requests);
    PlayerRecord.hasReadNews = false;

    _files.Clear();
    // The first call gets a 404 and the second a 300 by 200 image, which is not saved, as the two
    // requests and the missing file show.
    Finish(_manager.UpdateNews());
    _files["/news/current.png"] = Png(300, 200);
    Finish(_manager.UpdateNews());
    Assert.Equal(2, _requests);
    Assert.False(File.Exists(saved));

    _files["/news/current.png"] = Png(300, 256);
    Finish(_manager.UpdateNews());
    Assert.True(File.Exists(saved));
    Assert.Equal(300, _manager.newsTexture.width);
    Assert.Equal(256, _manager.newsTexture.height);
    // After an image has been saved, another call makes no request, so the count stays at 3.
    Finish(_manager.UpdateNews());
    Assert.Equal(3, _requests);
  }

  [Fact]
  public void TheNewsBoxShowsTheNewsOpensItsLinkAndCloses() {
    File.WriteAllBytes(Path.Combine(_data, "news.png"), Png(300, 256));
    _manager.worker += _manager.ShowNewsBox();
    Scene.Run(0.1f);
    var box = GameObject.Find("NewsBox");
    Assert.Equal(300, box.GetComponent<Renderer>().material.mainTexture.width);
    Assert.False(PlayerRecord.hasReadNews);
    // The news counts as read only once the 0.5 s show clip has played.
    Scene.Run(0.5f);
    Assert.True(PlayerRecord.hasReadNews);

    Scene.Tap(0, 0);
    Assert.EndsWith("/news", Application.openedURL);
    Scene.Run(0.6f);
    Assert.True(box != null);
    Scene.Tap(150, 100);
    Scene.Run(0.6f);
    Assert.True(box == null);
    Assert.True(_manager.worker.finished);
  }

  [Fact]
  public void EscapeClosesTheNewsBoxAndReadNewsShowsNone() {
    Application.systemLanguage = SystemLanguage.Japanese;
    _manager.worker += _manager.ShowNewsBox();
    Scene.Run(0.6f);
    Scene.Tap(0, 0);
    // With the system language set to Japanese, the link ends in /news/jp.
    Assert.EndsWith("/news/jp", Application.openedURL);
    Input.keysDown.Add(KeyCode.Escape);
    Scene.Run(0.6f);
    Assert.Null(GameObject.Find("NewsBox"));

    // The news has now been read, so a second call is expected to show no box.
    _manager.worker += _manager.ShowNewsBox();
    Scene.Run(0.1f);
    Assert.Null(GameObject.Find("NewsBox"));
  }
}
