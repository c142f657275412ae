// Stand-in for the vendor platform's unit-test session: a set of tests that the IDE's unit-test
// runner shows and runs together, chosen by a criterion.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;

namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  public interface IUnitTestSession
  {
    Guid Id { get; }
    IViewableProperty<string> Name { get; }
    IViewableProperty<IUnitTestElementCriterion> Criterion { get; }
  }
}
