namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  /// <summary>
  /// How much of the solution's code the last coverage covered: its statements, those covered, and
  /// the covered part in percent (0 when there are none).
  /// </summary>
  public class CoverageSummary
  {
    public CoverageSummary(int coveredStatements, int totalStatements)
    {
      CoveredStatements = coveredStatements;
      TotalStatements = totalStatements;
    }

    public int CoveredStatements { get; }
    public int TotalStatements { get; }
    public int CoveragePercent => TotalStatements == 0 ? 0 : CoveredStatements * 100 / TotalStatements;
  }
}
