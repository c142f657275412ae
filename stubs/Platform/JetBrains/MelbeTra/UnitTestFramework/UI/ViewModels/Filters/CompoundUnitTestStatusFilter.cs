// Stand-in for the vendor platform's CompoundUnitTestStatusFilter: the status filters of a session's tree with its target-framework filter; its active filter is what they select now.
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Execution;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public class CompoundUnitTestStatusFilter
  {
    protected readonly IUnitTestSessionStatusFilter[] myFilters;

    public CompoundUnitTestStatusFilter(Lifetime lifetime, IUnitTestTargetFrameworkFilter targetFrameworkFilter, params IUnitTestSessionStatusFilter[] filters)
    {
      TargetFrameworkFilter = targetFrameworkFilter;
      myFilters = filters;
      foreach (var filter in filters) filter.IsEnabled.Change.Advise(lifetime, _ => UpdateActiveFilter());
      targetFrameworkFilter.SelectedTargetFrameworkIds.Change.Advise(lifetime, _ => UpdateActiveFilter());
    }

    public IUnitTestTargetFrameworkFilter TargetFrameworkFilter { get; }
    public IProperty<SelectedFilter> ActiveFilter { get; } = new Property<SelectedFilter>("CompoundUnitTestStatusFilter.ActiveFilter");

    /// <summary>The statuses whose filters are on.</summary>
    public UnitTestStatus Status => myFilters.Where(f => f.IsEnabled.Value).Aggregate(UnitTestStatus.None, (s, f) => s | f.Status);

    public UnitTestSessionFilterObject Value
    {
      get => GetValue();
      set => SetValue(value);
    }

    public UnitTestSessionFilterObject GetValue() => new UnitTestSessionFilterObject(Status, TargetFrameworkFilter.SelectedTargetFrameworkIds.Value);

    public void SetValue(UnitTestSessionFilterObject value)
    {
      foreach (var filter in myFilters) filter.IsEnabled.Value = filter.Status != UnitTestStatus.None && value.Status.Has(filter.Status);
      TargetFrameworkFilter.SelectedTargetFrameworkIds.Value = value.TargetFrameworkIds;
    }

    protected virtual void UpdateActiveFilter()
    {
      var enabled = myFilters.Where(f => f.IsEnabled.Value && f.Status != UnitTestStatus.None).ToArray();
      var frameworks = TargetFrameworkFilterSnapshot.Create(TargetFrameworkFilter);
      ActiveFilter.Value = enabled.Length == 0 && frameworks == null ? null : new SelectedFilter(enabled.Length == 0 ? null : enabled, frameworks);
    }
  }
}
