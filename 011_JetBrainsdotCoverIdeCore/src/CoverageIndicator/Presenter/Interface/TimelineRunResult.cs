/*
 * Result categories for a continuous-testing run on the indicator timeline; numerically None 0,
 * FailedBuild 1, Success 2, FailedTests 3.
 */
using JetBrains.dotCover.Ide.Core.CoverageIndicator.ViewModel.Interface;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  public enum TimelineRunResult : uint
  {
    None = 0,
    
    Success = 2,
    FailedBuild = 1 << 0,
    FailedTests = 3,
  }
}
