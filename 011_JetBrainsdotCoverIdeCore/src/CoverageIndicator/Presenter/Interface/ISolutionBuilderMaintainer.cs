/*
 * Exposes observable enable, failed-build state and running properties, and navigates to the next
 * build error, returning a bool.
 */
using JetBrains.DataFlow;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  public interface ISolutionBuilderMaintainer
  {
    IProperty<bool> Enable { get; }

    IProperty<FailedBuildState> State { get; }

    IProperty<bool> IsRunning { get; }

    bool NavigateToNextBuildError();
  }
}
