// Stand-in for the vendor platform's TestElementCriterion: the given tests (and the tests below the given groups).
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public sealed class TestElementCriterion : IUnitTestElementCriterion
  {
    private readonly HashSet<Int32<IUnitTestElement>> myIds;

    private TestElementCriterion(IEnumerable<Int32<IUnitTestElement>> ids) => myIds = new HashSet<Int32<IUnitTestElement>>(ids);

    public static TestElementCriterion From(params IUnitTestElement[] elements) => new TestElementCriterion(elements.Select(e => e.Id));
    public static TestElementCriterion From(IEnumerable<IUnitTestElement> elements) => new TestElementCriterion(elements.Select(e => e.Id));
    public static TestElementCriterion From(params Int32<IUnitTestElement>[] ids) => new TestElementCriterion(ids);

    public bool Matches(IUnitTestElement element)
    {
      for (var e = element; e != null; e = e.Parent)
        if (myIds.Contains(e.Id)) return true;
      return false;
    }

    public override string ToString() => $"{myIds.Count} tests";
  }
}
