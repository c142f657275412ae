// Stand-in for the vendor platform's ByTargetFrameworkCache: the target frameworks of the elements in the store.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Caches
{
  [SolutionComponent]
  public class ByTargetFrameworkCache : IByTargetFrameworkCache
  {
    private readonly IUnitTestElementRepository myElements;
    public ByTargetFrameworkCache(IUnitTestElementRepository elements) => myElements = elements;

    public IReadOnlyCollection<TargetFrameworkId> GetTargetFrameworks() =>
      myElements.Query(SolutionCriterion.Instance).Select(e => e.TargetFrameworkId).Where(t => t != null).Distinct().ToList();
  }
}
