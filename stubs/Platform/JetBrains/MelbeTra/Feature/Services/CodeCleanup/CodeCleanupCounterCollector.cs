// Stand-in for the vendor platform's CodeCleanupCounterCollector: the usage statistics of the code cleanup's runs,
// which are not sent from here.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  [SolutionComponent]
  public class CodeCleanupCounterCollector
  {
    public enum ScopeType { Unknown, File, Project, Solution, Cluster }
    public enum CleanupInvocationType { Api }

    public void RegisterInvocation(ISolution solution, CodeCleanupProfile profile, ScopeType scope, CleanupInvocationType invocationType, ISet<string> extensions)
    {
    }
  }
}
