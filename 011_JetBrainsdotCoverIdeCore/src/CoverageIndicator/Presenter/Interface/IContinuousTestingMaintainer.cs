using JetBrains.DataFlow;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  /// <summary>
  /// What the coverage indicator shows of continuous testing: whether it is on, its test counts,
  /// and the way to its failed tests.
  /// </summary>
  public interface IContinuousTestingMaintainer
  {
    IProperty<bool> Enable { get; }
    IProperty<bool> ContinuousTestingIsOn { get; }
    IProperty<TestCounter> TestCounter { get; }

    /// <summary>
    /// False when there are no failed tests to show.
    /// </summary>
    bool ShowFailedTests();
  }
}
