// Stand-in for the vendor platform's grouping events of the shell: events whose firings within a
// span run their action once, on the main thread, when the span has passed.
using System;
using JetBrains.Lifetimes;
using JetBrains.Threading;

namespace JetBrains.Application.Threading
{
  public sealed class GroupingEventHost
  {
    private readonly IShellLocks myLocks;

    public GroupingEventHost(IShellLocks locks) { myLocks = locks; }

    public GroupingEvent CreateEvent(Lifetime lifetime, string name, TimeSpan span, Rgc guard, Action action) =>
      new GroupingEvent(lifetime, name, span, myLocks, action);

    /// <summary>The events of one guard: their actions wait for the reentrancy guard as the guard says.</summary>
    public GroupingEventHost this[Rgc guard] => this;

    public GroupingEvent CreateEvent(Lifetime lifetime, string name, TimeSpan span, Action action) =>
      new GroupingEvent(lifetime, name, span, myLocks, action);
  }
}
