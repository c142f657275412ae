namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface
{
  /// <summary>
  /// How many of a line's statements are covered and uncovered, and whether their ranges hold.
  /// </summary>
  public sealed record SimpleCoverageSummary(int CoveredStatementsCount, int UncoveredStatementsCount, bool AllRangesAreNormal);
}
