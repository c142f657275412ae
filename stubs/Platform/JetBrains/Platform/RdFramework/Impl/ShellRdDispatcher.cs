// Stand-in for the vendor platform's ShellRdDispatcher: the protocol's scheduler of the shell; it
// runs the protocol's actions on the dispatcher of the thread that created it (the main thread). It
// is the shell's RdDispatcher, which it replaces.
using System;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Threading;
using JetBrains.Application.Parts;

namespace JetBrains.Platform.RdFramework.Impl
{
  [ShellComponent]
  public class ShellRdDispatcher : RdDispatcher, IScheduler
  {
    private readonly JetDispatcher myDispatcher = JetDispatcher.CurrentDispatcher;

    public ShellRdDispatcher(IShellLocks shellLocks) : base(shellLocks) { }

    public new void Queue(Action action) => myDispatcher.BeginInvoke(action);
    public new bool IsActive => myDispatcher.CheckAccess();

    /// <summary>The scheduler of the protocol's work that goes before other queued work; the same dispatcher here.</summary>
    public IScheduler PriorityGuardedScheduler => this;

    /// <summary>
    /// Lets the protocol's handlers run on the scheduler while the lifetime lasts. The stand-in's
    /// protocol runs handlers on the scheduler given to them, whichever it is.
    /// </summary>
    public void AllowScheduler(JetBrains.Lifetimes.Lifetime lifetime, IScheduler scheduler)
    {
    }
  }
}
