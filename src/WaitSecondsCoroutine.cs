using System;
using System.Collections;
using UnityEngine;

namespace ICS.Predefined {
  /// <summary>
  /// Ends once the given seconds of game time have passed since it was made.
  /// </summary>
  public class WaitSecondsCoroutine : IEnumerator {
    float _endTime;

    public WaitSecondsCoroutine(float seconds) {
      _endTime = Time.time + seconds;
    }

    public bool MoveNext() {
      return Time.time < _endTime;
    }

    public object Current {
      get { return null; }
    }

    public void Reset() {
      throw new NotSupportedException();
    }
  }
}
