using JetBrains.Collections.Viewable;

namespace DPA.Monitoring.Services
{
  /// <summary>The snapshots of finished sessions waiting for their analysis, until it is done or dropped.</summary>
  public class AutoProfilingTrigger : IAutoProfilingTrigger
  {
    public IViewableSet<string> RequestedAnalyses { get; } = new ViewableSet<string>();

    public void RequestAnalysis(string snapshotPath) => RequestedAnalyses.Add(snapshotPath);

    public void DiscardAnalysis(string snapshotPath) => RequestedAnalyses.Remove(snapshotPath);
  }
}
