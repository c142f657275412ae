// Stand-in for the vendor platform's RiderBackgroundTask: a task of the shell that the IDE shows in
// its background tasks while it runs: its header, description, progress, and how to cancel it.
using System;
using JetBrains.Collections.Viewable;

namespace JetBrains.RdBackend.Common.Features.BackgroundTasks
{
  public sealed class RiderBackgroundTask
  {
    public RiderBackgroundTask(string header, bool isIndeterminate, Action cancel = null)
    {
      Header.Value = header;
      IsIndeterminate = isIndeterminate;
      Cancel = cancel;
    }

    public IViewableProperty<string> Header { get; } = new ViewableProperty<string>();
    public IViewableProperty<string> Description { get; } = new ViewableProperty<string>();
    /// <summary>How much is done, from 0 to 1.</summary>
    public IViewableProperty<double> Progress { get; } = new ViewableProperty<double>(0);
    public bool IsIndeterminate { get; }
    /// <summary>Cancels the task; null for a task that cannot be cancelled.</summary>
    public Action Cancel { get; }
  }
}
