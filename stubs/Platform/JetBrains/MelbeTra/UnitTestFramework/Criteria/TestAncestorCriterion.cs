// Stand-in for the vendor platform's TestAncestorCriterion: the tests that lie below one of the given
// elements (a test's class, for one).
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public sealed class TestAncestorCriterion : IUnitTestElementCriterion
  {
    private readonly List<IUnitTestElement> myAncestors;

    public TestAncestorCriterion(IEnumerable<IUnitTestElement> ancestors) { myAncestors = ancestors.Where(a => a != null).ToList(); }

    public bool Matches(IUnitTestElement element)
    {
      for (var parent = element.Parent; parent != null; parent = parent.Parent)
        if (myAncestors.Any(ancestor => ancestor.Id == parent.Id)) return true;
      return false;
    }

    public override string ToString() => $"below {myAncestors.Count} elements";
  }
}
