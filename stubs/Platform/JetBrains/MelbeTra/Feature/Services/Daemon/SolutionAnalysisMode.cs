// Stand-in for the vendor platform's SolutionAnalysisMode: whether an inspection runs in the analysis of the whole solution.

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum SolutionAnalysisMode
  {
    Disabled,
    LocalInspection,
    GlobalInspection,
    Server,
    SwitchableServerLocal
  }
}
