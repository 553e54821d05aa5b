// A stand-in for the phone behind the engine's Android bridge, not the bridge: an activity whose
// vibrator a run sets present or not, and which records the length of each vibration.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class AndroidJavaObject {
    public static bool hasVibrator;
    public static List<long> vibrations = new List<long>();

    public T Call<T>(string methodName, params object[] args) { return (T)Answer(methodName, args); }
    public void Call(string methodName, params object[] args) { Answer(methodName, args); }

    object Answer(string methodName, object[] args) {
      switch (methodName) {
        case "getSystemService": return new AndroidJavaObject();
        case "hasVibrator": return hasVibrator;
        case "vibrate": vibrations.Add((long)args[0]); return null;
      }
      throw new NotSupportedException(methodName);
    }
  }

  public class AndroidJavaClass : AndroidJavaObject {
    public AndroidJavaClass(string className) { }
    public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
  }
}
