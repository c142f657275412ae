// Stand-in for the vendor platform's RoslynTargetFrameworkCache: the analyzer worker's names of target frameworks.
using System.Collections.Concurrent;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Roslyn.Host.Integration.ProjectModel
{
  [SolutionComponent]
  public class RoslynTargetFrameworkCache
  {
    private readonly ConcurrentDictionary<TargetFrameworkId, string> myNames = new ConcurrentDictionary<TargetFrameworkId, string>();

    public string GetOrCreate(TargetFrameworkId targetFramework) =>
      targetFramework == null ? null : myNames.GetOrAdd(targetFramework, id => id.ToString());
  }
}
