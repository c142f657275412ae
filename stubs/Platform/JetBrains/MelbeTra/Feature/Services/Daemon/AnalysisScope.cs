// Stand-in for the vendor platform's AnalysisScope: what the solution-wide analysis analyses.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum AnalysisScope
  {
    None,
    Custom
  }
}
