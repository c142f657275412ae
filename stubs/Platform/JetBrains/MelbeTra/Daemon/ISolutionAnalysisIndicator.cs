// Stand-in for the vendor platform's ISolutionAnalysisIndicator: the indicator of the solution-wide
// analysis.
namespace JetBrains.MelbeTra.Daemon
{
  public interface ISolutionAnalysisIndicator
  {
  }
}
