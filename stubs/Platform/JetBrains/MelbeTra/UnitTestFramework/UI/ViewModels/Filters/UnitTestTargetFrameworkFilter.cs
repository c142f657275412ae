// Stand-in for the vendor platform's UnitTestTargetFrameworkFilter: the target frameworks of the tests (all of them, those selected); no selection shows all.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Application.UI.BindableLinq.Dependencies;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Caches;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public class UnitTestTargetFrameworkFilter : IUnitTestTargetFrameworkFilter, IUnitTestTreeFilter
  {
    public UnitTestTargetFrameworkFilter(Lifetime lifetime, IUnitTestElementStore elementStore, IByTargetFrameworkCache byTargetFrameworkCache)
    {
      void Update()
      {
        var all = byTargetFrameworkCache.GetTargetFrameworks();
        if (all.SequenceEqual(AllItems)) return;
        AllItems.Clear();
        foreach (var id in all) AllItems.Add(id);
      }
      Update();
      elementStore.Changed.Advise(lifetime, _ => Update());
      SelectedItems.CollectionChanged += (_, _) =>
      {
        SelectedTargetFrameworkIds.Value = new HashSet<TargetFrameworkId>(SelectedItems);
        Value.Value = FilterValue.Create(SelectedItems.Count == 0 ? SolutionCriterion.Instance : new Criterion(this));
      };
    }

    public ObservableCollection<TargetFrameworkId> AllItems { get; } = new ObservableCollection<TargetFrameworkId>();
    public ObservableCollection<TargetFrameworkId> SelectedItems { get; } = new ObservableCollection<TargetFrameworkId>();
    public IProperty<ISet<TargetFrameworkId>> SelectedTargetFrameworkIds { get; } = new Property<ISet<TargetFrameworkId>>("SelectedTargetFrameworkIds", new HashSet<TargetFrameworkId>());
    public IProperty<IUnitTestTreeFilterValueObject> Value { get; } = new Property<IUnitTestTreeFilterValueObject>("TargetFrameworkFilter.Value", FilterValue.Create(SolutionCriterion.Instance));
    public IEnumerable<IDependencyDefinition> Dependencies => new IDependencyDefinition[0];

    public bool Matches(IUnitTestElement element) => SelectedItems.Count == 0 || SelectedItems.Contains(element.TargetFrameworkId);

    private sealed class Criterion : IUnitTestElementCriterion
    {
      private readonly UnitTestTargetFrameworkFilter myFilter;
      public Criterion(UnitTestTargetFrameworkFilter filter) => myFilter = filter;
      public bool Matches(IUnitTestElement element) => myFilter.Matches(element);
    }
  }
}
