// Stand-in for the vendor platform's interruptible read activity: runs its work off the main thread under the read lock, then its completion on the main thread (the stand-in's writers do not interrupt it; a failed or ended run counts as cancelled).
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public class InterruptableReadActivityThe
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myLocks;

    public InterruptableReadActivityThe(Lifetime lifetime, IShellLocks locks)
    {
      myLifetime = lifetime;
      myLocks = locks;
    }

    /// <summary>An activity that counts as cancelled when the interruption set fires before its run.</summary>
    public InterruptableReadActivityThe(Lifetime lifetime, IShellLocks locks, JetBrains.Application.Progress.InterruptionSet interruption) : this(lifetime, locks)
    {
      myInterruption = interruption;
    }

    private readonly JetBrains.Application.Progress.InterruptionSet myInterruption;

    public Action FuncStart { get; set; }
    public Action FuncRun { get; set; }
    public Action FuncCompleted { get; set; }
    public Action FuncCancelled { get; set; }
  public Action<bool> FuncCompletedOrCancelled { get; set; }

    /// <summary>Runs the activity on the calling thread, under the read lock.</summary>
    public void DoSynch()
    {
      FuncStart?.Invoke();
      using (myLocks.UsingReadLock()) FuncRun?.Invoke();
      FuncCompleted?.Invoke();
      FuncCompletedOrCancelled?.Invoke(true);
    }

    public void DoStart()
    {
      FuncStart?.Invoke();
      System.Threading.Tasks.Task.Run(() =>
      {
        var completed = false;
        try
        {
          using (myLocks.UsingReadLock()) FuncRun?.Invoke();
          completed = myLifetime.IsAlive && myInterruption?.IsInterrupted != true;
        }
        catch (OperationCanceledException)
        {
        }
        myLocks.ExecuteOrQueue(Lifetime.Eternal, "Interruptible read activity", () =>
      {
        (completed ? FuncCompleted : FuncCancelled)?.Invoke();
        FuncCompletedOrCancelled?.Invoke(completed);
      });
      });
    }
  }
}
