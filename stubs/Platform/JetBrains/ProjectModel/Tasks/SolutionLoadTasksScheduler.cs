// Stand-in for the vendor platform's solution load scheduler: once the solution's components are
// created, it runs the queued load tasks on the main thread, one per turn of the main thread's
// queue, stage by stage, then the solution's listeners for the end of loading (those of Done, those after Done,
// then those as late as possible). A task queued after loading runs on the next turn. A barrier
// holds the tasks of its stage and later ones (those marked PowerSave only, where its kind has
// PowerSave) and the end of loading until it is disposed. It keeps how long the tasks of each stage
// took.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Tasks.Listeners;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Tasks
{
  [SolutionComponent]
  public class SolutionLoadTasksScheduler : ISolutionLoadTasksScheduler
  {
    private const string TaskName = "ScheduleNextSolutionLoadTask";
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myLocks;
    private readonly IComponentContainer myContainer;
    private readonly ILogger myLogger;
    private readonly List<SolutionLoadTask> myTasks = new List<SolutionLoadTask>();
    private readonly List<Barrier> myBarriers = new List<Barrier>();
    private bool myLoaded;

    public SolutionLoadTasksScheduler(Lifetime lifetime, IShellLocks locks, IComponentContainer container, ILogger logger)
    {
      myLifetime = lifetime;
      myLocks = locks;
      myContainer = container;
      myLogger = logger;
      locks.ReentrancyGuard.Queue(lifetime, TaskName, RunNext);
    }

    private readonly Dictionary<SolutionLoadTaskKinds, TimeSpan> myTimes = new Dictionary<SolutionLoadTaskKinds, TimeSpan>();

    /// <summary>The load task that runs now.</summary>
    public JetBrains.DataFlow.IProperty<SolutionLoadTask> CurrentTask { get; } = new JetBrains.DataFlow.Property<SolutionLoadTask>("CurrentTask", null);

    public SolutionLoadTasksStatistics GetStatistics()
    {
      lock (myTimes) return new SolutionLoadTasksStatistics(new Dictionary<SolutionLoadTaskKinds, TimeSpan>(myTimes));
    }

    public void EnqueueTask(SolutionLoadTask task)
    {
      lock (myTasks) myTasks.Add(task);
      if (myLoaded) myLocks.ReentrancyGuard.Queue(myLifetime, TaskName, RunNext);
    }

    public ISolutionLoadTasksBarrierCookie SetTasksBarrier(Type owner, SolutionLoadTaskKinds kind, string description)
    {
      var barrier = new Barrier(this, Stage(kind), (kind & SolutionLoadTaskKinds.PowerSave) != 0, description);
      lock (myTasks) myBarriers.Add(barrier);
      myLogger.Verbose($"Solution load barrier set by {owner.Name}: {description}");
      return barrier;
    }

    /// <summary>Whether loading has passed the stage: the solution is loaded, or no task of the stage or an earlier one waits or runs.</summary>
    public bool IsOccurred(SolutionLoadTaskKinds kind)
    {
      var stage = Stage(kind);
      lock (myTasks)
        return myLoaded || !myTasks.Any(t => Stage(t.Kinds) <= stage) && (CurrentTask.Value == null || Stage(CurrentTask.Value.Kinds) > stage);
    }

    private void Release(Barrier barrier)
    {
      lock (myTasks)
      {
        if (!myBarriers.Remove(barrier)) return;
      }
      myLocks.ReentrancyGuard.Queue(myLifetime, TaskName, RunNext);
    }

    private static int Stage(SolutionLoadTaskKinds kinds)
    {
      var stages = (int)(kinds & ~(SolutionLoadTaskKinds.Open | SolutionLoadTaskKinds.PowerSave));
      return stages == 0 ? 0 : 32 - System.Numerics.BitOperations.LeadingZeroCount((uint)stages);
    }

    private void RunNext()
    {
      SolutionLoadTask next;
      lock (myTasks)
      {
        next = myTasks.Where(t => !myBarriers.Any(b => b.Holds(t))).OrderBy(t => Stage(t.Kinds)).FirstOrDefault();
        if (next != null) myTasks.Remove(next);
        else if (myBarriers.Count > 0) return;
      }
      if (next == null)
      {
        if (!myLoaded) Loaded();
        return;
      }
      myLogger.Verbose($"Running solution load task {next}");
      CurrentTask.Value = next;
      var stopwatch = System.Diagnostics.Stopwatch.StartNew();
      try
      {
        next.Action();
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Solution load task {next} failed");
      }
      finally
      {
        CurrentTask.Value = null;
        lock (myTimes) myTimes[next.Kinds] = myTimes.GetValueOrDefault(next.Kinds) + stopwatch.Elapsed;
      }
      myLocks.ReentrancyGuard.Queue(myLifetime, TaskName, RunNext);
    }

    private void Loaded()
    {
      myLoaded = true;
      var loadLifetime = new OuterLifetime(myLifetime);
      foreach (ISolutionLoadTasksDoneListener2 listener in myContainer.GetComponents(typeof(ISolutionLoadTasksDoneListener2)))
        RunSteps(listener, () => listener.OnSolutionLoadDone(loadLifetime));
      foreach (ISolutionLoadTasksAfterDoneListener2 listener in myContainer.GetComponents(typeof(ISolutionLoadTasksAfterDoneListener2)))
        RunSteps(listener, () => listener.OnSolutionLoadAfterDone(loadLifetime));
      foreach (ISolutionLoadTasksAsLateAsPossibleListener2 listener in myContainer.GetComponents(typeof(ISolutionLoadTasksAsLateAsPossibleListener2)))
        RunSteps(listener, () => listener.OnSolutionLoadAsLateAsPossible(loadLifetime));
      myLogger.Info("Solution loaded");
    }

    private void RunSteps(object listener, Func<IEnumerable<SolutionLoadTasksListenerExecutionStep>> steps)
    {
      try
      {
        foreach (var step in steps()) step.Execute();
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Solution load listener {listener.GetType().Name} failed");
      }
    }

    private sealed class Barrier : ISolutionLoadTasksBarrierCookie
    {
      private readonly SolutionLoadTasksScheduler myScheduler;

      public Barrier(SolutionLoadTasksScheduler scheduler, int stage, bool powerSaveOnly, string description)
      {
        myScheduler = scheduler;
        Stage = stage;
        PowerSaveOnly = powerSaveOnly;
        Description = description;
      }

      public int Stage { get; }
      public bool PowerSaveOnly { get; }

      public bool Holds(SolutionLoadTask task) =>
        SolutionLoadTasksScheduler.Stage(task.Kinds) >= Stage && (!PowerSaveOnly || (task.Kinds & SolutionLoadTaskKinds.PowerSave) != 0);
      public string Description { get; }

      public void Dispose() => myScheduler.Release(this);
    }
  }
}
