using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.Threads;

namespace Mono.Debugging.Soft.Threads
{
  /// <summary>
  /// The threads of the debuggee's virtual machine. The virtual machine suspends all threads at
  /// once, so running threads and resuming them is done on the whole machine.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftThreadsManager : ThreadsManager<ThreadMirror>
  {
    private readonly SoftDebuggerSession mySession;

    public SoftThreadsManager(IThreadShimsFactory<ThreadMirror> threadShimsFactory, SoftDebuggerSession session)
      : base(threadShimsFactory, session)
    {
      mySession = session;
    }

    /// <summary>The thread whose stop is being shown; break events of other threads wait for it.</summary>
    [CanBeNull] public ThreadMirror CurrentThread { get; set; }

    /// <summary>The thread that stopped last.</summary>
    [CanBeNull] public ThreadMirror RecentThread { get; set; }

    protected override IReadOnlyList<ThreadMirror> GetEngineThreads() =>
      mySession.GetVirtualMachineOrThrow().GetThreads().ToList();

    public override void SetOtherThreadsToRunState(ThreadMirror thread)
    {
    }

    public override bool IsThreadSuspended(ThreadMirror thread) =>
      (thread.ThreadState & System.Threading.ThreadState.Suspended) != 0;

    protected override void ContinueAllThreads() => mySession.GetVirtualMachineOrThrow().Resume();

    protected override void Continue() => mySession.GetVirtualMachineOrThrow().Resume();

    protected override void ContinueSingleThread(IThread<ThreadMirror> threadToResume) => mySession.GetVirtualMachineOrThrow().Resume();

    /// <summary>Resumes the virtual machine after an event that suspended it (every event but a stop).</summary>
    public void PumpThreads() => mySession.GetVirtualMachineOrThrow().Resume();
  }
}
