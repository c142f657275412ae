using System.Collections.Generic;
using Mono.Debugging.Win32.TasksView;
using Xunit;

// A thread is deadlocked by the threads whose monitor waits lead back to it.
public sealed class CorDeadLockTests
{
  [Fact]
  public void ThreadsWhoseWaitsComeBackToTheThreadBlockIt()
  {
    var waits = new Dictionary<long, long[]> { [1] = new long[] { 4, 2 }, [2] = new long[] { 3 }, [3] = new long[] { 1 }, [4] = new long[] { 5 }, [5] = new long[0] };
    IEnumerable<long> WaitsFor(long id) => waits[id];

    Assert.Equal(new long[] { 2, 3 }, CorDeadLockFinder.FindCycle(1, WaitsFor));
    Assert.Empty(CorDeadLockFinder.FindCycle(4, WaitsFor));
  }
}
