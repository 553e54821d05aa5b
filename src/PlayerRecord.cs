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
}
