// Stand-in for the vendor platform's CompoundUnitTestTreeFilter: a tree's filters together (a test shows when each shows it); busy while its value is worked out.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public class CompoundUnitTestTreeFilter : IUnitTestTreeFilter
  {
    public CompoundUnitTestTreeFilter(Lifetime lifetime, params IUnitTestTreeFilter[] filters)
    {
      void Update() => Value.Value = FilterValue.Create(new Criterion(filters.Select(f => f.Value.Value?.Criterion).Where(c => c != null).ToList()));
      foreach (var filter in filters) filter.Value.Change.Advise(lifetime, _ => Update());
      Update();
    }

    public IProperty<IUnitTestTreeFilterValueObject> Value { get; } = new Property<IUnitTestTreeFilterValueObject>("CompoundUnitTestTreeFilter.Value");
    public Property<bool> IsBusy { get; } = new Property<bool>("CompoundUnitTestTreeFilter.IsBusy", false);

    private sealed class Criterion : IUnitTestElementCriterion
    {
      private readonly IReadOnlyList<IUnitTestElementCriterion> myCriteria;
      public Criterion(IReadOnlyList<IUnitTestElementCriterion> criteria) => myCriteria = criteria;
      public bool Matches(IUnitTestElement element) => myCriteria.All(c => c.Matches(element));
      public override bool Equals(object obj) => obj is Criterion other && myCriteria.SequenceEqual(other.myCriteria);
      public override int GetHashCode() => myCriteria.Count;
    }
  }
}
