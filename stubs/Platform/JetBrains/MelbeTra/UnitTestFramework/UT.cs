// Stand-in for the vendor platform's UT: the unit-test runner's shared state: its lock, its events and the facade of the open solution.
using System;
using JetBrains.ProjectModel;
using JetBrains.Util.Concurrency;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public static class UT
  {
    public static UpgradableReadWriteLock Locks { get; } = new UpgradableReadWriteLock();

    public static IDisposable ReadLock(bool upgradable = true) => upgradable ? Locks.UpgradableReadLock.Using() : Locks.ReadLock.Using();

    public static IDisposable WriteLock() => Locks.WriteLock.Using();

    /// <summary>The function's result, computed under the read lock.</summary>
    public static T WithReadLock<T>(Func<T> function)
    {
      using (ReadLock(false)) return function();
    }

    /// <summary>The facade of the open solution.</summary>
    public static IUnitTestingFacade Facade { get; internal set; }

    public static Events Events { get; } = new Events();

    public static void AssertReadLock(this UpgradableReadWriteLock locks)
    {
      if (!locks.IsReadLockHeld) throw new InvalidOperationException("The unit-test read lock is not held");
    }
  }

  public sealed class Events
  {
    public ExplorationEvents Exploration { get; } = new ExplorationEvents();
    public ResultEvents Result { get; } = new ResultEvents();
    public ElementEvents Element { get; } = new ElementEvents();

    public sealed class ResultEvents
    {
      /// <summary>A test's result in a session changed.</summary>
      public UnitTestEvent<Execution.UnitTestResultEventArgs> Updated { get; } = new UnitTestEvent<Execution.UnitTestResultEventArgs>();
    }

    public sealed class ElementEvents
    {
      /// <summary>A test element changed (its parent, its children, ...).</summary>
      public UnitTestEvent<Elements.UnitTestElementEventArgs> Updated { get; } = new UnitTestEvent<Elements.UnitTestElementEventArgs>();
    }

    public sealed class ExplorationEvents
    {
      public ProjectEvents Project { get; } = new ProjectEvents();
    }

    public sealed class ProjectEvents
    {
      public UnitTestEvent<IProject> Started { get; } = new UnitTestEvent<IProject>();
      public UnitTestEvent<IProject> Finished { get; } = new UnitTestEvent<IProject>();
    }
  }
}
