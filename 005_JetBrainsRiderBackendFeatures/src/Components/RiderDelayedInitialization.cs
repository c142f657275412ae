/*
 * Queues delayed-initialization actions and runs each only while no suppression is active.
 * Schedule writes entries to an unbounded channel, and a reader on the guarded main-thread
 * scheduler processes each entry. For each entry it waits for the suppression count to reach zero,
 * moves to a background scheduler and runs the action if its lifetime is still alive. The first
 * entry also installs a suppression for each real solution, lifted when the nested
 * SuppressionReleaser marks loading as finished late in solution load.
 */
using System.Threading.Channels;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Shell;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks.Listeners;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.DataFlow.Concurrency;

namespace JetBrains.Rider.Backend.Features.Components;

[ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
public class RiderDelayedInitialization : DelayedInitialization
{
  /// <summary>
  /// Unbounded, so TryWrite in Schedule never has to wait for free space.
  /// </summary>
  private readonly Channel<Entry> myQueue = Channel.CreateUnbounded<Entry>();
    
  /// <summary>
  /// Number of active suppressions; for example, two overlapping Suppress lifetimes hold it at 2,
  /// and queued actions wait until both end.
  /// </summary>
  private readonly MutableConcurrentProperty<long> mySuppressedCount = new(0);
  private readonly MutableConcurrentProperty<bool> myLoaded = new(false);

  /// <summary>
  /// Flips from 0 to 1 on the first processed entry, so the solution hook is installed once.
  /// </summary>
  private int myInitialized;

  public RiderDelayedInitialization(Lifetime lifetime, ILogger logger,
    IShellLocks threading,
    SolutionsManager solutionManager)
  {
    TaskEx.NoAwait(myQueue.Reader.CollectAndLogExceptionAsync(lifetime,
      ((IThreading)threading).Tasks.GuardedMainThreadScheduler,
      OnError.LogException,
      async entry =>
      {
        InitializeIfNeeded(lifetime, solutionManager);

        while (true)
        {
          // The count is checked again after the thread switch because a suppression may start in
          // between; if it has, the loop waits again.
          await mySuppressedCount.NextValueAsync(lifetime, suppressionCount => suppressionCount == 0);
          await ((IThreading)threading).Tasks.YieldTo(lifetime, Scheduling.MainThreadIOBackgroundAsync);
          if (mySuppressedCount.Value != 0)
            continue;

          try
          {
            // Actions whose lifetime ended while queued are skipped without logging.
            if (entry.Lifetime.IsAlive)
              entry.Action();
          }
          catch (Exception e)
          {
            logger.Error(e, $"Error in delayed initialization action {entry.ActionName}");
          }

          break;
        }
      }));
  }

  private void InitializeIfNeeded(Lifetime lifetime, SolutionsManager solutionManager)
  {
    // The plain read skips the interlocked write on later entries; Exchange lets just one racing
    // caller through.
    if (myInitialized != 0 ||
        Interlocked.Exchange(ref myInitialized, 1) != 0)
      return;

    // create new lifetime that ends when the actual solution lifetime ends or when we load the project model
    solutionManager.RealSolution.ToConcurrentProperty().View(lifetime, (solutionLifetime, _) =>
    {
      // This nested lifetime ends with the solution or once loading completes, and its end
      // releases the suppression taken below.
      var def = solutionLifetime.CreateNested();

      Suppress(def.Lifetime);
      myLoaded.Advise(def.Lifetime, loaded =>
      {
        if (loaded)
          def.Terminate();
      });
    });
  }

  public override void Schedule(Lifetime lifetime, Action action, string actionName)
  {
    myQueue.Writer.TryWrite(new Entry(lifetime, action, actionName));
  }

  public void Suppress(Lifetime lifetime)
  {
    // TryBracket increments only if the lifetime is alive and decrements when it terminates,
    // keeping the count balanced.
    lifetime.TryBracket(() => mySuppressedCount.Update(x => x + 1), () => mySuppressedCount.Update(x => x - 1));
  }

  private record struct Entry(Lifetime Lifetime, Action Action, string ActionName);

  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  private class SuppressionReleaser : ISolutionLoadTasksAsLateAsPossibleListener2
  {
    private RiderDelayedInitialization myDelayedInitialization;

    public SuppressionReleaser(RiderDelayedInitialization delayedInitialization)
    {
      myDelayedInitialization = delayedInitialization;
    }

    public IEnumerable<SolutionLoadTasksListenerExecutionStep>
      OnSolutionLoadAsLateAsPossible(OuterLifetime loadLifetime)
    {
      // Setting the flag terminates the nested lifetime created in InitializeIfNeeded, so queued
      // actions may start.
      myDelayedInitialization.myLoaded.Value = true;
      return EmptyList<SolutionLoadTasksListenerExecutionStep>.Enumerable;
    }
  }
}
