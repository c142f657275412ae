// Stand-in for the vendor platform's RoslynCompletionEnabledSettings: whether the analyzer worker's
// completion is asked, as the IDE's settings say.
using JetBrains.DataFlow;
using JetBrains.ProjectModel;

namespace JetBrains.Roslyn.Host.Integration.Settings
{
  [SolutionComponent]
  public class RoslynCompletionEnabledSettings
  {
    public IProperty<bool> CompletionEnabled { get; } = new Property<bool>("RoslynCompletionEnabled", true);
  }
}
