/*
 * Reaches the phone's vibrator through the engine's Android bridge; each use of vibrator looks up
 * the current activity and its vibrator service again, and both public members call through it.
 */
using UnityEngine;

/// <summary>
/// The phone's services, through the engine's Android bridge.
/// </summary>
public static class AndroidHelper {
  static AndroidJavaObject vibrator {
    get {
      var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
      return activity.Call<AndroidJavaObject>("getSystemService", "vibrator");
    }
  }

  public static bool vibrateAvailable {
    get { return vibrator.Call<bool>("hasVibrator"); }
  }

  public static void Vibrate(long milliseconds) {
    vibrator.Call("vibrate", milliseconds);
  }
}
