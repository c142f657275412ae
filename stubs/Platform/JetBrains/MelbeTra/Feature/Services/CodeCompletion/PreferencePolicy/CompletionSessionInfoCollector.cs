// Stand-in for the vendor platform's CompletionSessionInfoCollector: the facts of completion sessions for the items' preference (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.PreferencePolicy
{
  [SolutionComponent]
  public class CompletionSessionInfoCollector
  {
  }
}
