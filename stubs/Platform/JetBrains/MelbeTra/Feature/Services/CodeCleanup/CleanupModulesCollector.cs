// Stand-in for the vendor platform's CleanupModulesCollector: the usage statistics of the code cleanup's steps,
// which are not sent from here: it keeps the steps used.
using System;
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  [SolutionComponent]
  public class CleanupModulesCollector
  {
    public ISet<Type> Modules { get; } = new HashSet<Type>();

    public void RegisterEvent(ISolution solution, Type module) => Modules.Add(module);
  }
}
