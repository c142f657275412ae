/*
 * Fallback coverage indicator components that only hold properties: nothing here sets any of them,
 * and ShowFailedTests reports that no failed tests were shown.
 */
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter
{
  [SolutionComponent]
  internal class DefaultContinuousTestingMaintainer : IContinuousTestingMaintainer
  {
    public IProperty<bool> Enable { get; } = new Property<bool>("DefaultContinuousTestingMaintainer.Enable");
    public IProperty<bool> ContinuousTestingIsOn { get; } = new Property<bool>("DefaultContinuousTestingMaintainer.ContinuousTestingIsOn");
    /// <summary>
    /// TestCounter starts as Empty, with all four counts zero, rather than null.
    /// </summary>
    public IProperty<TestCounter> TestCounter { get; } = new Property<TestCounter>("DefaultContinuousTestingMaintainer.TestCounter", JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface.TestCounter.Empty);

    /// <summary>
    /// Returns false because nothing is navigated to.
    /// </summary>
    public bool ShowFailedTests()
    {
      return false;
    }
  }

  [SolutionComponent]
  internal class DefaultCoverageSummaryProvider : ICoverageSummaryProvider
  {
    public IProperty<bool> Enable { get; } = new Property<bool>("DefaultCoverageSummaryProvider.Enable");
    /// <summary>
    /// No initial value is given, so CoverageSummary starts as the type's default.
    /// </summary>
    public IProperty<CoverageSummary> CoverageSummary { get; } = new Property<CoverageSummary>("DefaultCoverageSummaryProvider.CoverageSummary");
  }
}
