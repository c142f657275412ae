/*
 * Controls how the CorDebug process resumes. The single-thread, all-thread and plain continue
 * paths set per-thread debug states and then share DoContinue. DoContinue first lets the injected
 * continue handlers take over the resume and calls the process's own Continue only when none does.
 * Freezing and the suspension check map directly onto the THREAD_SUSPEND and THREAD_RUN debug
 * states of individual threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.UI.Interop;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Threads
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorThreadsManager : ThreadsManager<ICorThread>
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<CorThreadsManager>();
    private readonly CorDebuggerSession mySession;

    [Injected]
    public IEnumerable<IContinueHandler> ContinueHandlers { get; protected internal set; }

    public CorThreadsManager(IThreadShimsFactory<ICorThread> threadShimsFactory, CorDebuggerSession session)
      : base(threadShimsFactory, session)
    {
      mySession = session;
    }

    /// <summary>
    /// Wraps every thread the process currently reports, in the order the process returns them.
    /// </summary>
    protected override IReadOnlyList<ICorThread> GetEngineThreads()
    {
      return mySession.CorProcess.GetThreads().Select(CorThread.Create).ToList();
    }

    /// <summary>
    /// The first call sets every thread to run, and the second suspends every thread except
    /// threadToResume, so only that thread runs once the process continues.
    /// </summary>
    protected override void ContinueSingleThread(IThread<ICorThread> threadToResume)
    {
      ourLogger.Trace()?.Log($"Continue single thread: {threadToResume.Id}");
      HResultsEx.AssertSucceeded(
        mySession.CorProcess.SetAllThreadsDebugState(CorDebugThreadState.THREAD_RUN, null),
        "process.SetAllThreadsDebugState (CorDebugThreadState.THREAD_RUN)");
      HResultsEx.AssertSucceeded(
        mySession.CorProcess.SetAllThreadsDebugState(CorDebugThreadState.THREAD_SUSPEND, threadToResume.Thread.CorDebugThread),
        "process.SetAllThreadsDebugState (CorDebugThreadState.THREAD_RUN)");
      DoContinue();
    }


    protected override void ContinueAllThreads()
    {
      ourLogger.Trace()?.Log($"Continue all threads");
      HResultsEx.AssertSucceeded(
        mySession.CorProcess.SetAllThreadsDebugState(CorDebugThreadState.THREAD_RUN, null), 
        "process.SetAllThreadsDebugState (CorDebugThreadState.THREAD_RUN)");
      DoContinue();
    }

    /// <summary>
    /// Resumes without touching debug states, so threads frozen earlier stay frozen.
    /// </summary>
    protected override void Continue()
    {
      ourLogger.Trace()?.Log($"Continue");
      DoContinue();
    }

    private void DoContinue()
    {
      // Handlers are tried in the order the enumeration yields them; the first whose
      // InterceptContinue returns true performs the resume itself, and the process Continue below
      // is skipped.
      foreach (var continueHandler in ContinueHandlers)
      {
        try
        {
          ourLogger.Trace()?.Log($"Trying to intercept continue call with '{continueHandler.GetType().Name}' handler");
          if (continueHandler.InterceptContinue())
          {
            ourLogger.Trace()?.Log($"'{continueHandler.GetType().Name}' handler intercepted continue call");
            return; // handler will replace the Continue call
          }
        }
        catch (Exception ex)
        {
          // A throwing handler is logged and the next one is tried, so one failing handler cannot
          // block the resume.
          ourLogger.Error(ex);
        }
      }

      // The argument 0 requests a normal continue, not an out-of-band one.
      HResultsEx.AssertSucceeded(mySession.CorProcess.Continue(0), "process.Continue ()");
    }

    /// <summary>
    /// Only the other threads are set to run; the given thread keeps its current debug state.
    /// </summary>
    public override void SetOtherThreadsToRunState(ICorThread thread)
    {
      ourLogger.Trace()?.Log($"Set threads to run state except: {thread.ThreadId}");
      HResultsEx.AssertSucceeded(
        mySession.CorProcess.SetAllThreadsDebugState(CorDebugThreadState.THREAD_RUN, thread.CorDebugThread),
        "_context.Session.CorProcess.SetAllThreadsDebugState(CorDebugThreadState.THREAD_RUN, thread)");
    }

    public override bool CanFreezeThreads() => true;

    public override void SetThreadFrozen(ICorThread thread, bool frozen) =>
      HResultsEx.AssertSucceeded(
        thread.CorDebugThread.SetDebugState(frozen ? CorDebugThreadState.THREAD_SUSPEND : CorDebugThreadState.THREAD_RUN),
        "thread.SetDebugState");

    public override bool IsThreadSuspended(ICorThread thread)
    {
      return thread.CorDebugThread.GetDebugState() == CorDebugThreadState.THREAD_SUSPEND;
    }
  }
}
