using System;
using JetBrains.Collections.Viewable;

namespace JetBrains.DPA.Ide.Core.FrontendControllerScope
{
  /// <summary>The thread of the protocol with the analysis' backend process: its models are read and written there.</summary>
  public class DpaBackendProtocolScheduler : IScheduler
  {
    private readonly IScheduler myScheduler;

    public DpaBackendProtocolScheduler(IScheduler scheduler) => myScheduler = scheduler;

    public void Queue(Action action) => myScheduler.Queue(action);
    public bool IsActive => myScheduler.IsActive;
    public bool OutOfOrderExecution => myScheduler.OutOfOrderExecution;
  }
}
