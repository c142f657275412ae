/*
 * Typed view of a session's threads over the runtime's thread type. The new members hide the
 * untyped IThreadsManager ones with versions that return IThread<TThread>. The rest look up,
 * activate, freeze and resume threads by runtime thread, by wrapper or by id.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Threads;

namespace Mono.Debugging.Backend.Threads
{
  public interface IThreadsManager<TThread> : IThreadsManager
  {
    /// <summary>
    /// Accepts a null thread and may return null, so callers must check the result.
    /// </summary>
    [CanBeNull] IThread<TThread> GetThread([CanBeNull] TThread thread);
    [CanBeNull] new IThread<TThread> GetThreadById(long id);
    [CanBeNull] new IThread<TThread> ActiveThread { get; }
    [NotNull] new IReadOnlyList<IThread<TThread>> Threads { get; }
    void SetActiveThread(IThread<TThread> thread);
    void SetActiveThread(long threadId);
    void SetActiveThread(TThread thread);
    void SetOtherThreadsToRunState(TThread thread);
    bool IsThreadSuspended(TThread thread);
    bool IsThreadSuspended(IThread<TThread> thread);
    /// <summary>Whether the runtime lets the debugger keep single threads stopped while the others run.</summary>
    bool CanFreezeThreads();
    void SetThreadFrozen(TThread thread, bool frozen);
    void ContinueAllThreadsWithTimeStamp();
    void ContinueWithTimeStamp();
    void ContinueSingleThreadWithTimeStamp(IThread<TThread> threadToResume);
  }
}
