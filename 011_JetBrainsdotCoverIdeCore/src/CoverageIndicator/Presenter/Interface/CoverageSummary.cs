namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  /// <summary>
  /// A summary of the coverage of the solution, as the coverage indicator shows it.
  /// </summary>
  public class CoverageSummary
  {
  }
}
