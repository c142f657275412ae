// Stand-in for the vendor platform's UnitTestElements: the tests that an action runs, by criterion.
using JetBrains.MelbeTra.UnitTestFramework.Criteria;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public sealed class UnitTestElements
  {
    public UnitTestElements(IUnitTestElementCriterion criterion) => Criterion = criterion;
    public IUnitTestElementCriterion Criterion { get; }
  }
}
