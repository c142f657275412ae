using JetBrains.DataFlow;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  /// <summary>
  /// Follows the solution's builds while enabled: whether one runs, and the errors of the last one
  /// that failed, which the indicator shows and can navigate to.
  /// </summary>
  public interface IBuildMaintainer
  {
    IProperty<bool> Enable { get; }

    IProperty<FailedBuildState> State { get; }

    IProperty<bool> IsRunning { get; }

    bool ShowFailedBuild();
  }
}
