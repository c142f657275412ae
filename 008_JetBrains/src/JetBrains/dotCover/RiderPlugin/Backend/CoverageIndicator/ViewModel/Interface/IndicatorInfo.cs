using JetBrains.UI.RichText;

namespace JetBrains.dotCover.RiderPlugin.Backend.CoverageIndicator.ViewModel.Interface
{
  /// <summary>
  /// What the coverage indicator shows: the coverage of the solution, whether something failed
  /// (tests of continuous testing or the build), whether continuous testing is on, and its tooltip.
  /// </summary>
  public sealed class IndicatorInfo
  {
    public IndicatorInfo(int coveragePercent, int failedTests, bool buildHasErrors, bool continuousTestingOn, RichTextBlock tooltip)
    {
      CoveragePercent = coveragePercent;
      FailedTests = failedTests;
      BuildHasErrors = buildHasErrors;
      ContinuousTestingOn = continuousTestingOn;
      Tooltip = tooltip;
    }

    public int CoveragePercent { get; }
    public int FailedTests { get; }
    public bool BuildHasErrors { get; }
    public bool Failed => FailedTests > 0 || BuildHasErrors;
    public bool ContinuousTestingOn { get; }
    public RichTextBlock Tooltip { get; }
  }
}
