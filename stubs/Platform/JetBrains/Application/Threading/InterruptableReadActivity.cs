// Stand-in for the vendor platform's InterruptableReadActivity: Start on the caller's thread, then
// Work on a thread of its own under the read lock, interrupted (and started again) while its
// interruption set fires, then Finish on the main thread; nothing more once its lifetime ends.
using System;
using System.Threading;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public abstract class InterruptableReadActivity
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myLocks;
    private readonly InterruptionSet myInterruptionSet;

    protected InterruptableReadActivity(Lifetime lifetime, IShellLocks locks, InterruptionSet interruptionSet)
    {
      myLifetime = lifetime;
      myLocks = locks;
      myInterruptionSet = interruptionSet;
    }

    protected InterruptableReadActivity(Lifetime lifetime, IShellLocks locks) : this(lifetime, locks, null)
    {
    }

    protected abstract void Start();
    protected abstract void Work();
    protected abstract void Finish();
    protected abstract string ThreadName { get; }

    public void DoStart()
    {
      Start();
      new Thread(() =>
      {
        while (myLifetime.IsAlive)
        {
          try
          {
            using (myLocks.UsingReadLock())
            using (Interruption.Interruption.Use(() => !myLifetime.IsAlive || myInterruptionSet?.IsInterrupted == true))
              Work();
            myLocks.ExecuteOrQueue(myLifetime, ThreadName, Finish);
            return;
          }
          catch (OperationCanceledException)
          {
            Thread.Sleep(100);
          }
        }
      }) { Name = ThreadName, IsBackground = true }.Start();
    }
  }
}
