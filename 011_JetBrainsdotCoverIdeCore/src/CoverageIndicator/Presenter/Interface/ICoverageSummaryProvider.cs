using JetBrains.DataFlow;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  /// <summary>
  /// The coverage summary that the coverage indicator shows while Enable is true.
  /// </summary>
  public interface ICoverageSummaryProvider
  {
    IProperty<bool> Enable { get; }
    IProperty<CoverageSummary> CoverageSummary { get; }
  }
}
