// Stand-in for the vendor platform's SelectedFilter: the filters of a session's tree that are on (statuses, target frameworks).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.BindableLinq.Dependencies;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public class SelectedFilter : IUnitTestSessionFilter
  {
    private readonly IUnitTestSessionStatusFilter[] myStatusFilters;

    public SelectedFilter(IUnitTestSessionStatusFilter[] statusFilters, TargetFrameworkFilterSnapshot targetFrameworkFilter)
    {
      myStatusFilters = statusFilters;
      FrameworkFilter = targetFrameworkFilter;
    }

    public TargetFrameworkFilterSnapshot FrameworkFilter { get; }

    public virtual IEnumerable<IDependencyDefinition> Dependencies => FrameworkFilter?.Dependencies ?? new IDependencyDefinition[0];

    public virtual bool Matches(IUnitTestElement element) =>
      (FrameworkFilter == null || FrameworkFilter.Matches(element))
      && (myStatusFilters == null || myStatusFilters.OfType<UnitTestSessionStatusFilter>().Any(f => f.ResultMatches(f.ResultManager.GetResult(element, f.Session))));

    public override int GetHashCode() => (myStatusFilters?.Length ?? 0) * 31 + (FrameworkFilter?.GetHashCode() ?? 0);
    public override bool Equals(object obj) => obj is SelectedFilter other && GetHashCode() == other.GetHashCode();
    public override string ToString() => string.Join(" | ", (myStatusFilters ?? new IUnitTestSessionStatusFilter[0]).Select(f => f.Name).Append(FrameworkFilter?.ToString()).Where(s => s != null));
  }
}
