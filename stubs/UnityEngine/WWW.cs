// A stand-in for the engine's WWW, not the engine: a real HTTP GET with .NET's client. WWW_HOSTS maps
// the host names that the code uses to addresses on this machine, e.g.
// "content.example=http://127.0.0.1:8000"; a host that it does not map is not asked.
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
  public class WWW {
    static HttpClient _client = new HttpClient();
    Task _get;

    public WWW(string url) { _get = Get(new Uri(url)); }

    public bool isDone { get { return _get.IsCompleted; } }
    public string error { get; private set; }
    public byte[] bytes { get; private set; }
    public string text { get { return Encoding.UTF8.GetString(bytes); } }

    public Texture2D texture {
      get {
        var texture = new Texture2D(8, 8);
        texture.LoadImage(bytes);
        return texture;
      }
    }

    async Task Get(Uri url) {
      var address = (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(',')
        .Select(pair => pair.Split('=')).FirstOrDefault(pair => pair[0] == url.Host);
      if (address == null) {
        error = url.Host + " is not mapped by WWW_HOSTS";
        return;
      }
      try {
        var response = await _client.GetAsync(address[1].TrimEnd('/') + url.PathAndQuery);
        response.EnsureSuccessStatusCode();
        bytes = await response.Content.ReadAsByteArrayAsync();
      } catch (Exception e) {
        error = e.Message;
      }
    }
  }
}
