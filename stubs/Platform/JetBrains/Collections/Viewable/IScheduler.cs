// Stand-in for the vendor platform's IScheduler: where queued work runs.
using System;

namespace JetBrains.Collections.Viewable
{
  public interface IScheduler
  {
    void Queue(Action action);
    bool IsActive { get; }
    bool OutOfOrderExecution { get; }
  }
}
