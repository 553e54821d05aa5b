using System.Collections;
using System.Collections.Generic;

namespace ICS {
  /// <summary>
  /// Runs coroutines a step on each Update. A coroutine that yields an IEnumerator goes on only after
  /// that one has run to its end; one that yields anything else waits for the next Update.
  /// </summary>
  public class CoroutineExecuter {
    List<Stack<IEnumerator>> _running = new List<Stack<IEnumerator>>();

    public bool finished {
      get { return _running.Count == 0; }
    }

    /// <summary>Runs the coroutine beside those already running.</summary>
    public static CoroutineExecuter operator +(CoroutineExecuter worker, IEnumerator coroutine) {
      var stack = new Stack<IEnumerator>();
      stack.Push(coroutine);
      worker._running.Add(stack);
      return worker;
    }

    /// <summary>Stops all that runs and runs only the coroutine.</summary>
    public static CoroutineExecuter operator /(CoroutineExecuter worker, IEnumerator coroutine) {
      worker._running.Clear();
      return worker + coroutine;
    }

    public void Update() {
      foreach (var stack in _running.ToArray()) {
        Step(stack);
      }
      _running.RemoveAll(stack => stack.Count == 0);
    }

    static void Step(Stack<IEnumerator> stack) {
      while (stack.Count > 0) {
        var top = stack.Peek();
        if (!top.MoveNext()) {
          stack.Pop();
          continue;
        }
        var nested = top.Current as IEnumerator;
        if (nested == null) {
          return;
        }
        stack.Push(nested);
      }
    }
  }
}
