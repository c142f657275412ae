// Stand-in for the vendor platform's SolutionAnalysisResourcesUtilization: how much of the machine
// the solution-wide analysis uses.
namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public enum SolutionAnalysisResourcesUtilization
  {
    Minimal,
    Medium,
    High
  }
}
