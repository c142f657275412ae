// Stand-in for the vendor platform's SolutionAnalysisConfiguration: the solution-wide analysis (a host: it
// analyses nothing of its own here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon
{
  [SolutionComponent]
  public class SolutionAnalysisConfiguration
  {
    /// <summary>Whether the settings of the analysis are loaded (this host reads them as the solution opens).</summary>
    public JetBrains.DataFlow.IProperty<bool> Loaded { get; } = new JetBrains.DataFlow.Property<bool>("SolutionAnalysisConfiguration.Loaded") { Value = true };
  }
}
