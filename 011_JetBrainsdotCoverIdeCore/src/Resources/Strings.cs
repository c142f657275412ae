/*
 * Supplies the coverage IDE core's text keys: each property returns its own identifier through
 * nameof, so CoveragePercent yields "CoveragePercent". The value is fixed at compile time, and
 * renaming a property changes the string it returns.
 */
namespace JetBrains.dotCover.Ide.Core.Resources
{
  /// <summary>
  /// The texts of the coverage IDE core, each its own name.
  /// </summary>
  public static class Strings
  {
    /// <summary>
    /// Each read returns the same constant string; nothing is computed or looked up.
    /// </summary>
    public static string ContinuousTestingTurnOff => nameof(ContinuousTestingTurnOff);
    public static string CoveragePercent => nameof(CoveragePercent);
    public static string ContinuousTestingTurnOn => nameof(ContinuousTestingTurnOn);
    public static string DotCoverToggleContinuousTestingActionText => nameof(DotCoverToggleContinuousTestingActionText);
    public static string SolutionCoveragePresentationSettingsDescription => nameof(SolutionCoveragePresentationSettingsDescription);
    public static string StatisticsTypeSettingDescription => nameof(StatisticsTypeSettingDescription);
    /// <summary>
    /// The returned strings keep the prefix and underscore as written, e.g.
    /// "SolutionCoverageStatisticsType_AllTests".
    /// </summary>
    public static string SolutionCoverageStatisticsType_AllTests => nameof(SolutionCoverageStatisticsType_AllTests);
    public static string SolutionCoverageStatisticsType_SelectedSession => nameof(SolutionCoverageStatisticsType_SelectedSession);
    public static string SolutionCoverageStatisticsType_SelectedTests => nameof(SolutionCoverageStatisticsType_SelectedTests);
    public static string SolutionCoverageStatisticsType_ContinuousTestingSession => nameof(SolutionCoverageStatisticsType_ContinuousTestingSession);
    public static string DotCoverAppendAndEnableContinuousTestingActionText => nameof(DotCoverAppendAndEnableContinuousTestingActionText);
    public static string DotCoverSetTestsToContinuousTestingContextActionText => nameof(DotCoverSetTestsToContinuousTestingContextActionText);
    public static string DotCoverAppendTestsToContinuousTestingContextActionText => nameof(DotCoverAppendTestsToContinuousTestingContextActionText);
    public static string WaitingUnitSessionsLoadingMessage => nameof(WaitingUnitSessionsLoadingMessage);
    public static string CoveringTestsPopup_TestPresentationText => nameof(CoveringTestsPopup_TestPresentationText);
    public static string GotoNextUncoveredStatementActionText => nameof(GotoNextUncoveredStatementActionText);
  }
}
