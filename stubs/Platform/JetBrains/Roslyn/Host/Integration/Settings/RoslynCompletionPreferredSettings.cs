// Stand-in for the vendor platform's RoslynCompletionPreferredSettings: whether the analyzer worker's items
// win over the code model's items of the same name, as the IDE's settings say (unset: they do not).
using JetBrains.ProjectModel;

namespace JetBrains.Roslyn.Host.Integration.Settings
{
  [SolutionComponent]
  public class RoslynCompletionPreferredSettings
  {
    public bool? CompletionPreferredSettings { get; set; }
  }
}
