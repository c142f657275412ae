// Stand-in for the vendor platform's CleanupModulesCollector: the usage statistics of the code cleanup's steps,
// which are not sent from here.
using System;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  [SolutionComponent]
  public class CleanupModulesCollector
  {
    public void RegisterEvent(ISolution solution, Type module)
    {
    }
  }
}
