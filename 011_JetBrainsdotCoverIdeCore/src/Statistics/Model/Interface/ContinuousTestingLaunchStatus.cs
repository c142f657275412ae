/*
 * Final status of a continuous-testing launch reported to statistics.
 */
namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public enum ContinuousTestingLaunchStatus
  {
    Finished,
    Cancelled,
    Aborted,
    Faulted
  }
}
