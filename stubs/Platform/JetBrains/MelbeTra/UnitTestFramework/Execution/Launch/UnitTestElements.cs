// Stand-in for the vendor platform's UnitTestElements: the tests that an action runs, by criterion.
using JetBrains.MelbeTra.UnitTestFramework.Criteria;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public sealed class UnitTestElements
  {
    public UnitTestElements(IUnitTestElementCriterion criterion) => Criterion = criterion;

    /// <summary>The tests of the criterion, with those among them that were chosen explicitly.</summary>
    public UnitTestElements(IUnitTestElementCriterion criterion, System.Collections.Generic.IReadOnlyCollection<JetBrains.MelbeTra.UnitTestFramework.Elements.IUnitTestElement> explicitElements)
      : this(criterion) => ExplicitElements = explicitElements;

    public System.Collections.Generic.IReadOnlyCollection<JetBrains.MelbeTra.UnitTestFramework.Elements.IUnitTestElement> ExplicitElements { get; }
    public IUnitTestElementCriterion Criterion { get; }
  }
}
