// Stand-in for the vendor platform's UnitTestSessionRepository: keeps the solution's unit-test sessions in memory, each named after its criterion unless a name is given; a session's tests are those of the element repository that its criterion takes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  [SolutionComponent]
  public class UnitTestSessionRepository : IUnitTestSessionRepository
  {
    private readonly Lifetime myLifetime;
    private readonly IUnitTestElementRepository myElements;
    private readonly ConcurrentDictionary<Guid, IUnitTestSession> mySessions = new ConcurrentDictionary<Guid, IUnitTestSession>();

    public UnitTestSessionRepository(Lifetime lifetime, IUnitTestElementRepository elements)
    {
      myLifetime = lifetime;
      myElements = elements;
    }

    public ISignal<IUnitTestSession> SessionDestroyed { get; } = new Signal<IUnitTestSession>();

    // The sessions are kept in memory only: there are none to load.
    public JetBrains.DataFlow.IProperty<bool> SessionsLoaded { get; } = new JetBrains.DataFlow.Property<bool>("UnitTestSessionRepository.SessionsLoaded", true);

    public IUnitTestSession CreateSession(IUnitTestElementCriterion criterion, string name) => CreateSession(criterion, name, Guid.NewGuid());

    public IUnitTestSession CreateSession(IUnitTestElementCriterion criterion, string name, Guid id)
    {
      var session = new UnitTestSession(Lifetime.Define(myLifetime), id, name ?? criterion.ToString(), criterion, myElements);
      mySessions[session.Id] = session;
      return session;
    }

    public IUnitTestSession GetById(Guid id) => mySessions.TryGetValue(id, out var session) ? session : null;

    public IEnumerable<IUnitTestSession> GetAll() => mySessions.Values;

    public void DestroySession(IUnitTestSession session)
    {
      if (!mySessions.TryRemove(session.Id, out _)) return;
      SessionDestroyed.Fire(session);
      ((UnitTestSession)session).Definition.Terminate();
    }

    private sealed class UnitTestSession : IUnitTestSession
    {
      private readonly IUnitTestElementRepository myElements;

      public UnitTestSession(LifetimeDefinition definition, Guid id, string name, IUnitTestElementCriterion criterion, IUnitTestElementRepository elements)
      {
        Definition = definition;
        Id = id;
        myElements = elements;
        Name = new ViewableProperty<string>(name);
        Criterion = new ViewableProperty<IUnitTestElementCriterion>(criterion);
        Elements = new UnitTestElementSet(() => myElements.Query(Criterion.Value));
        // The session's ids follow its criterion.
        Criterion.Advise(definition.Lifetime, _ => ((UnitTestElementSet)Elements).Refresh());
        // And the tests that the explorations find.
        (elements as IUnitTestElementStore)?.Changed.Advise(definition.Lifetime, _ => ((UnitTestElementSet)Elements).Refresh());
      }

      public LifetimeDefinition Definition { get; }
      public Guid Id { get; }
      public Lifetime Lifetime => Definition.Lifetime;
      public IViewableProperty<string> Name { get; }
      public IViewableProperty<IUnitTestElementCriterion> Criterion { get; }
      public IUnitTestElementSet Elements { get; }
      public JetBrains.Util.Concurrency.UpgradableReadWriteLock Locks { get; } = new JetBrains.Util.Concurrency.UpgradableReadWriteLock();
      public IViewableProperty<IUnitTestLaunch> Launch { get; } = new ViewableProperty<IUnitTestLaunch>(null);
      public IViewableProperty<bool> IsIdle { get; } = new ViewableProperty<bool>(true);
    }
  }
}
