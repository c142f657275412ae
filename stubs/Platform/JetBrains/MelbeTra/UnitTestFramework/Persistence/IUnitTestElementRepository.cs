// Stand-in for the vendor platform's IUnitTestElementRepository: the test elements of the solution, by id or criterion.
using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Persistence
{
  public interface IUnitTestElementRepository
  {
    IEnumerable<IUnitTestElement> Query(IUnitTestElementCriterion criterion);
    IUnitTestElement GetBy(Int32<IUnitTestElement> id);
  }
}
