// Stand-in for the vendor platform's FilterValue: makes the value of a tree's filter.
using JetBrains.MelbeTra.UnitTestFramework.Criteria;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public static class FilterValue
  {
    public static IUnitTestTreeFilterValueObject Create(IUnitTestElementCriterion criterion) => new Value(criterion);

    private sealed class Value : IUnitTestTreeFilterValueObject
    {
      public Value(IUnitTestElementCriterion criterion) => Criterion = criterion;
      public IUnitTestElementCriterion Criterion { get; }
      public override bool Equals(object obj) => obj is Value other && Equals(Criterion, other.Criterion);
      public override int GetHashCode() => Criterion.GetHashCode();
    }
  }
}
