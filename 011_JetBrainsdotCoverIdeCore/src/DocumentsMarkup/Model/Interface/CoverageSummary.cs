namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface
{
  /// <summary>
  /// The coverage of a line's statements by tests: the fewest tests of a statement, the most failed
  /// and outdated tests of one, how many are covered, and whether their ranges and coverage hold.
  /// </summary>
  public sealed record CoverageSummary(int MinTotalTestsCount, int MaxFailedTestsCount, int MaxOutdatedTestsCount,
    int CoveredStatementsCount, bool AllRangesAreNormal, bool CoverageInfoOutdated);
}
