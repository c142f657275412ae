// Stand-in for the vendor platform's IUnitTestSessionRepository: the unit-test sessions of the
// solution.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;

namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  public interface IUnitTestSessionRepository
  {
    IUnitTestSession CreateSession(IUnitTestElementCriterion criterion, string name);
    IUnitTestSession CreateSession(IUnitTestElementCriterion criterion, string name, Guid id);
    IUnitTestSession GetById(Guid id);
    IEnumerable<IUnitTestSession> GetAll();
    void DestroySession(IUnitTestSession session);
    ISignal<IUnitTestSession> SessionDestroyed { get; }

    /// <summary>True once the sessions kept by the solution are loaded.</summary>
    JetBrains.DataFlow.IProperty<bool> SessionsLoaded { get; }

    /// <summary>The sessions, loaded first where the solution keeps them.</summary>
    IEnumerable<IUnitTestSession> Query() => GetAll();
  }
}
