/*
 * Checks the coroutine runner through the order of entries in _log: an enumerator yielded by
 * another runs to its end before the outer one resumes, /= drops what was running for the new
 * coroutine, and two grouped coroutines step together until the longer one ends.
 */
using System.Collections;
using System.Collections.Generic;
using ICS;
using Xunit;

public class CoroutineTests {
  List<string> _log = new List<string>();

  /// <summary>
  /// Steps("a", 3) logs a1, a2 and a3 on its first three MoveNext calls and ends on the fourth.
  /// </summary>
  IEnumerator Steps(string name, int count) {
    for (int i = 1; i <= count; i++) {
      _log.Add(name + i);
      yield return null;
    }
  }

  IEnumerator Outer() {
    yield return Steps("inner", 2);
    _log.Add("outer");
  }

  [Fact]
  public void ANestedCoroutineRunsToItsEndBeforeTheOuterGoesOn() {
    var worker = new CoroutineExecuter();
    worker += Outer();
    worker.Update();
    worker.Update();
    Assert.Equal(new[] { "inner1", "inner2" }, _log);
    Assert.False(worker.finished);
    worker.Update();
    Assert.Equal(new[] { "inner1", "inner2", "outer" }, _log);
    Assert.True(worker.finished);
  }

  [Fact]
  public void DivideReplacesWhatRuns() {
    var worker = new CoroutineExecuter();
    worker += Steps("a", 3);
    worker.Update();
    worker /= Steps("b", 1);
    worker.Update();
    worker.Update();
    Assert.Equal(new[] { "a1", "b1" }, _log);
    Assert.True(worker.finished);
  }

  [Fact]
  public void AGroupEndsWhenItsLastPartEnds() {
    var group = new GroupedCoroutine(Steps("a", 1)) + new GroupedCoroutine(Steps("b", 3));
    Assert.True(group.MoveNext());
    Assert.True(group.MoveNext());
    Assert.True(group.MoveNext());
    Assert.False(group.MoveNext());
    Assert.Equal(new[] { "a1", "b1", "b2", "b3" }, _log);
  }
}
