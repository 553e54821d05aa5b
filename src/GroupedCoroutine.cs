using System;
using System.Collections;

namespace ICS {
  /// <summary>
  /// Runs its parts side by side, a step each MoveNext, and ends when the last of them ends.
  /// </summary>
  public class GroupedCoroutine : IEnumerator {
    CoroutineExecuter _parts = new CoroutineExecuter();

    public GroupedCoroutine(params IEnumerator[] parts) {
      foreach (var part in parts) {
        _parts += part;
      }
    }

    public static GroupedCoroutine operator +(GroupedCoroutine a, GroupedCoroutine b) {
      return new GroupedCoroutine(a, b);
    }

    public bool MoveNext() {
      _parts.Update();
      return !_parts.finished;
    }

    public object Current {
      get { return null; }
    }

    public void Reset() {
      throw new NotSupportedException();
    }
  }
}
