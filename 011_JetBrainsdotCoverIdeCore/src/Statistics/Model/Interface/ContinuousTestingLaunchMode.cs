/*
 * Chooses which tests a continuous-testing launch runs or covers.
 */
namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public enum ContinuousTestingLaunchMode
  {
    RunAll,
    RunNewAndOutdated,
    CoverNewAndOutdated
  }
}
