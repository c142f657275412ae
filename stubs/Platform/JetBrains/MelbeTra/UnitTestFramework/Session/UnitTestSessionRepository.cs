// Stand-in for the vendor platform's UnitTestSessionRepository: keeps the solution's unit-test
// sessions in memory, each named after its criterion unless a name is given.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  [SolutionComponent]
  public class UnitTestSessionRepository : IUnitTestSessionRepository
  {
    private readonly ConcurrentDictionary<Guid, IUnitTestSession> mySessions = new ConcurrentDictionary<Guid, IUnitTestSession>();

    public ISignal<IUnitTestSession> SessionDestroyed { get; } = new Signal<IUnitTestSession>();

    public IUnitTestSession CreateSession(IUnitTestElementCriterion criterion, string name)
    {
      var session = new UnitTestSession(Guid.NewGuid(), name ?? criterion.ToString(), criterion);
      mySessions[session.Id] = session;
      return session;
    }

    public IUnitTestSession GetById(Guid id) => mySessions.TryGetValue(id, out var session) ? session : null;

    public IEnumerable<IUnitTestSession> GetAll() => mySessions.Values;

    public void DestroySession(IUnitTestSession session)
    {
      if (mySessions.TryRemove(session.Id, out _)) SessionDestroyed.Fire(session);
    }

    private sealed class UnitTestSession : IUnitTestSession
    {
      public UnitTestSession(Guid id, string name, IUnitTestElementCriterion criterion)
      {
        Id = id;
        Name = new ViewableProperty<string>(name);
        Criterion = new ViewableProperty<IUnitTestElementCriterion>(criterion);
      }

      public Guid Id { get; }
      public IViewableProperty<string> Name { get; }
      public IViewableProperty<IUnitTestElementCriterion> Criterion { get; }
    }
  }
}
