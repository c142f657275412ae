// Stand-in for the vendor platform's unit-test session: a set of tests that the IDE's unit-test runner shows and runs together, chosen by a criterion.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  public interface IUnitTestSession
  {
    Guid Id { get; }
    Lifetime Lifetime { get; }
    IViewableProperty<string> Name { get; }
    IViewableProperty<IUnitTestElementCriterion> Criterion { get; }

    /// <summary>The tests that the criterion takes now.</summary>
    IUnitTestElementSet Elements { get; }

    /// <summary>The lock under which the session's tests change.</summary>
    JetBrains.Util.Concurrency.UpgradableReadWriteLock Locks { get; }

    /// <summary>The session's last launch (running or finished), null before the first.</summary>
    IViewableProperty<IUnitTestLaunch> Launch { get; }

    /// <summary>False while a launch runs.</summary>
    IViewableProperty<bool> IsIdle { get; }
  }
}
