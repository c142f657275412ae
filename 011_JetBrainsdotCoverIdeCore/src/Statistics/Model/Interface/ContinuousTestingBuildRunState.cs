/*
 * Build outcome reported for a continuous-testing launch: failed, completed or skipped.
 */
namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public enum ContinuousTestingBuildRunState
  {
    Failed,
    Completed,
    Skipped
  }
}
