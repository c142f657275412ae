// Stand-in for the vendor platform's TargetFrameworkFilterSnapshot: the target frameworks selected now (none when all are shown).
using System.Collections.Generic;
using JetBrains.Application.UI.BindableLinq.Dependencies;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public sealed class TargetFrameworkFilterSnapshot : IUnitTestSessionFilter
  {
    private readonly HashSet<TargetFrameworkId> myIds;
    private TargetFrameworkFilterSnapshot(HashSet<TargetFrameworkId> ids) => myIds = ids;

    public static TargetFrameworkFilterSnapshot Create(IUnitTestTargetFrameworkFilter filter)
    {
      var ids = filter.SelectedTargetFrameworkIds.Value;
      return ids == null || ids.Count == 0 ? null : new TargetFrameworkFilterSnapshot(new HashSet<TargetFrameworkId>(ids));
    }

    public bool Matches(IUnitTestElement element) => myIds.Contains(element.TargetFrameworkId);
    public IEnumerable<IDependencyDefinition> Dependencies => new IDependencyDefinition[0];
    public override int GetHashCode() => myIds.Count;
    public override string ToString() => string.Join(", ", myIds);
  }
}
