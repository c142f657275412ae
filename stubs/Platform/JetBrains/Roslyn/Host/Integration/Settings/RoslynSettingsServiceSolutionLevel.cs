// Stand-in for the vendor platform's RoslynSettingsServiceSolutionLevel: the solution's settings of
// the analyzers' diagnostics; tells of the diagnostic ids whose severity was set.
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace JetBrains.Roslyn.Host.Integration.Settings
{
  [SolutionComponent]
  public class RoslynSettingsServiceSolutionLevel
  {
    public ISignal<string> SeveritySet { get; } = new Signal<string>();
  }
}
