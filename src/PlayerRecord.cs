using UnityEngine;

/// <summary>
/// The player's settings, saved on the device.
/// </summary>
public static class PlayerRecord {
  public static ClickSoundOption clickSound {
    get { return (ClickSoundOption)PlayerPrefs.GetInt("clickSound", (int)ClickSoundOption.On); }
    set { PlayerPrefs.SetInt("clickSound", (int)value); }
  }

  public static PopOutOption popOut {
    get { return (PopOutOption)PlayerPrefs.GetInt("popOut", (int)PopOutOption.None); }
    set { PlayerPrefs.SetInt("popOut", (int)value); }
  }

  public static bool hasReadNews {
    get { return PlayerPrefs.GetInt("hasReadNews", 0) == 1; }
    set { PlayerPrefs.SetInt("hasReadNews", value ? 1 : 0); }
  }

  /// <summary>The prices shown in the shop, as the content server words them.</summary>
  public static string chapterPrice {
    get { return PlayerPrefs.GetString("chapterPrice", ""); }
    set { PlayerPrefs.SetString("chapterPrice", value); }
  }

  public static string songPrice {
    get { return PlayerPrefs.GetString("songPrice", ""); }
    set { PlayerPrefs.SetString("songPrice", value); }
  }
}
