/*
 * Serializes native debug events, LLDB continue notifications, stop requests and termination onto
 * one background thread. That thread runs a state machine deciding when the debuggee is handed to
 * LLDB through myMemoryManager and when it is continued through the Cor process. Producers on any
 * thread call the public Add methods, and the loop takes events one by one until the session
 * lifetime is cancelled. Out-of-band events that arrive while LLDB handles an in-band event are
 * queued and fed to LLDB one per LLDB continue, before the in-band event itself is continued. Work
 * that touches session state is queued to the session's main thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains;
using JetBrains.Collections;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using JetBrains.Interop.WinApi.Constants;
using JetBrains.Interop.Windows.Declarations.Constants;
using JetBrains.UI.Interop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.MixedMode.LLDBCommands;
using JetBrains.Util;
using Mono.Debugging.Tools;

namespace Mono.Debugging.Win32.MixedMode
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public partial class MixedModeEventsProcessingThread
  {
    private readonly CorDebuggerSession mySession;
    private readonly MemoryMapperManager myMemoryManager;
    private readonly MixedModeThreadsTracker myThreadsTracker;
    private readonly ILogger myLogger;

    /// <summary>
    /// Set once the first in-band breakpoint has been written for LLDB; until then, breakpoints are
    /// forwarded without notifying the IDE of a native stop.
    /// </summary>
    private bool myLoaderBreakpointMet;

    /// <summary>
    /// Written only on the processing thread, but also read by the main-thread task queued in
    /// UnManagedContinue, which checks for Termination.
    /// </summary>
    private State myCurrentState;
    private void SetState(State state)
    {
      myCurrentState = state;
      myLogger.Trace($"State is set to {state}");
    }

    /// <summary>
    /// Filled by the public Add methods from any thread and drained only by the thread started in
    /// the constructor, so LoopBody never runs concurrently with itself.
    /// </summary>
    private readonly BlockingCollection<IEvent> myEvents = new BlockingCollection<IEvent>();

    /// <summary>
    /// Holds out-of-band events already prepared for LLDB; it is touched only on the processing
    /// thread, so it needs no locking.
    /// </summary>
    private readonly Queue<WinDebugEvent> myPostponedWinEvents = new Queue<WinDebugEvent>();

    public MixedModeEventsProcessingThread(CorDebuggerSession session, MemoryMapperManager memoryManager, MixedModeThreadsTracker threadsTracker)
    {
      mySession = session;
      myMemoryManager = memoryManager;
      myThreadsTracker = threadsTracker;

      myLogger = session.Logger.GetSublogger("MixedModeEventsProcessingThread");

      SetState(State.ProcessRunning);

      // Take throws OperationCanceledException when the session lifetime ends; any other exception
      // leaves the loop through the last catch, so processing stops after logging it.
      var thread = new Thread(() =>
      {
        try
        {
          while (true)
          {
            var node = myEvents.Take(mySession.Lifetime);
            LoopBody(node);
          }
        }
        catch (OperationCanceledException)
        {
          myLogger.Trace($"Processing of events was cancelled");
          // If a termination event is still queued when the lifetime ends, it runs first and the
          // leftover events follow, each with its own error logging. Without a queued termination,
          // the leftovers are dropped.
          var onTermination = myEvents.FirstOrDefault(ev => ev is OnTermination);
          if (onTermination != null)
          {
            myLogger.Trace($"Termination event didn't get a chance to be processed, processing it now");
            LoopBody(onTermination);
            foreach (var remainingEvent in myEvents)
            {
              if (remainingEvent != onTermination)
              {
                try
                {
                  LoopBody(remainingEvent);
                }
                catch (Exception e)
                {
                  myLogger.Error(e);
                }
              }
            }
          }
        }
        catch (Exception e)
        {
          myLogger.Error(e);
        }
      }) {Name = "MixedModeEventsProcessingThread"};
      thread.Start();
    }

    /// <summary>
    /// Dispatches on the pair of event type and current state; a pair not handled below throws
    /// InvalidOperationException through ThrowEventIsNotExpected.
    /// </summary>
    private void LoopBody(IEvent ev)
    {
      myLogger.Trace($"Processing {ev} event, current state is {myCurrentState}");
      switch (ev)
      {
        case WinDebugEvent winDebugEvent:
          switch (myCurrentState)
          {
            case State.ProcessRunning:
              // For example, an out-of-band CREATE_THREAD event while running is written for LLDB
              // and the state becomes LLDBProcessesOutBandEvent, whereas an out-of-band single
              // step is continued at once and the state stays ProcessRunning.
              if (winDebugEvent.OutOfBand)
              {
                if (ProcessOutOfBandEvent(winDebugEvent.Event))
                {
                  SetState(State.LLDBProcessesOutBandEvent);
                }
              }
              else
              {
                if (ProcessInBandEvent(winDebugEvent.Event))
                {
                  SetState(State.LLDBProcessesInBoundEvent);
                }
              }
              break;
            case State.Termination:
              // After termination, each native event is just continued, passing the out-of-band
              // flag as 1 or 0.
              mySession.CorProcess.Continue(winDebugEvent.OutOfBand.ToInt());
              break;
            case State.LLDBProcessesInBoundEvent:
            case State.LLDBProcessesInBoundEventExpectedToJustContinueDebugEvent:
              if (SkipInBandEventOnEvaluating(winDebugEvent))
                break;

              // While LLDB is processing an in-band event, only out-of-band events are expected here;
              // they are postponed until LLDB continues from the current event
              Assertion.Assert(winDebugEvent.OutOfBand, "winDebugEvent.OutOfBand");
              Assertion.Assert(
                  !ProcessOutOfBandEvent(winDebugEvent.Event, postpone: true),
                  "We should not send events while LLDB is processing the current one"
              );

              // Won't change the state because LLDB is still processing the current event
              break;
            default:
              ThrowEventIsNotExpected(ev);
              break;
          }

          break;
        case SendEventToLLDB sendEvent:
          switch (myCurrentState)
          {
            case State.ProcessRunning:
            case State.LLDBProcessesInBoundEvent:
              // A stop request may arrive while LLDB already owns an in-band event only when its
              // isFromPause flag is set.
              if (myCurrentState == State.LLDBProcessesInBoundEvent)
              {
                Assertion.Assert(sendEvent.isFromPause, "sendEvent.isFromPause");
              }

              SetState(State.LLDBProcessesInBoundEvent);
              WriteDebugEventForLLDB(sendEvent.Event);
              break;
            default:
              ThrowEventIsNotExpected(ev);
              break;
          }
          break;
        case LLDBContinueFromDebugEvent _:
          switch (myCurrentState)
          {
            case State.LLDBProcessesPostponedOutOfBandEvent:
              // LLDB finished a postponed out-of-band event, so the next postponed one is sent if
              // any remain.
              if (myPostponedWinEvents.TryDequeue(out var postponedEvent))
              {
                WriteDebugEventForLLDB(postponedEvent.Event);
                // The state stays LLDBProcessesPostponedOutOfBandEvent and the next continue from
                // LLDB sends the next one, or continues the in-band event once the queue is empty.
                break;
              }

              // The queue is empty, so the in-band event LLDB was originally processing can now be
              // continued.
              SetState(State.LLDBProcessesInBoundEvent);
              ContinueInBandEvent();
              break;
            case State.LLDBProcessesInBoundEvent:
            case State.LLDBProcessesInBoundEventExpectedToJustContinueDebugEvent:
              ContinueInBandEvent();
              break;
            case State.LLDBProcessesOutBandEvent:
              // The argument 1 continues the stopped out-of-band event, after which the process
              // counts as running again.
              mySession.CorProcess.Continue(1);
              SetState(State.ProcessRunning);
              break;
            case State.ProcessRunning:
              // A continue that arrives while nothing is held for LLDB is ignored.
              break;
            default:
              ThrowEventIsNotExpected(ev);
              break;
          }
          break;
        case OnTermination _:
          switch (myCurrentState)
          {
            // An out-of-band event held for LLDB is continued first, so the process is not left
            // stopped during shutdown.
            case State.LLDBProcessesOutBandEvent:
            case State.LLDBProcessesPostponedOutOfBandEvent:
              mySession.CorProcess.Continue(1);
              SetState(State.ProcessRunning);
              break;
          }
          // The session exits on the main thread, while the state switches to Termination here at
          // once so later native events are simply continued.
          mySession.QueuedTasks.QueueUserRequestToMainThread("Terminating mixed mode debugging session", () =>
          {
            mySession.CancelOnGoingOperations(CancellationPolicy.CancelAll);
            mySession.Exit();
          });
          SetState(State.Termination);
          break;
        default:
          throw new IndexOutOfRangeException($"Handler for {ev.GetType()} is not implemented");
      }
    }

    /// <summary>
    /// Drains the postponed queue one event per call; the in-band event is continued only after
    /// LLDB has continued from every postponed event.
    /// </summary>
    private void ContinueInBandEvent()
    {
      // Send the event but don't resume in case there are some new events
      if (myPostponedWinEvents.TryDequeue(out var winEvent))
      {
        WriteDebugEventForLLDB(winEvent.Event);
        SetState(State.LLDBProcessesPostponedOutOfBandEvent);
      }
      else
      {
        SetState(State.ProcessRunning);
        UnManagedContinue();
      }
    }

    private bool ProcessOutOfBandEvent(DEBUG_EVENT ev, bool postpone = false)
    {
      // The only out-of-band exception accepted is a single step, which is continued immediately
      // and never reaches LLDB; returning false keeps the caller's state unchanged.
      if (ev.dwDebugEventCode == (uint) DebugEventCode.EXCEPTION_DEBUG_EVENT)
      {
        // ICorDebug might enter IPC event synchronization state for steeping on
        // CreateThread / LoadLibraryExW / CreateProcessInternalW / etc.
        // It shouldn't start managed evaluation on such points
        Assertion.Assert(
          ev.u.Exception.ExceptionRecord.ExceptionCode ==
          (uint) DebugExceptionCode.EXCEPTION_SINGLE_STEP,
          "ev.u.Exception.ExceptionRecord.ExceptionCode == (uint)DebugExceptionCode.EXCEPTION_SINGLE_STEP");

        myLogger.Trace("Continue from EXCEPTION_SINGLE_STEP because ICorDebug can't stop here in a synchronized state");
        mySession.CorProcess.Continue(1);
        return false;
      }

      switch ((DebugEventCode) ev.dwDebugEventCode)
      {
        // Thread creation and exit are reported to the threads tracker
        case DebugEventCode.CREATE_THREAD_DEBUG_EVENT:
        case DebugEventCode.EXIT_THREAD_DEBUG_EVENT:
          // The threads tracker is updated on the main thread, and the event still goes on to LLDB
          // below.
          mySession.QueuedTasks.QueueRuntimeEventToMainThread("New thread event received", () =>
          {
            myThreadsTracker.OnThreadsChange(ev);
          });
          break;
      }

      // The event is rewritten with the LLDB process id before it is queued or written.
      var preparedEvent = CorMixedModeUtils.PrepareEventForLldb(ev, CorMixedModeUtils.AsCor(mySession.MixedModeHost).LLDBProcessId);
      if (postpone)
      {
        myLogger.Info($"We have postponed an event");
        Assertion.Assert(ev.dwDebugEventCode != (uint) DebugEventCode.EXCEPTION_DEBUG_EVENT,
          "ev.dwDebugEventCode != (uint)DebugEventCode.EXCEPTION_DEBUG_EVENT");
        myPostponedWinEvents.Enqueue(new WinDebugEvent(preparedEvent, true));
        // A postponed event is continued right away so the debuggee keeps running; LLDB sees it
        // later from ContinueInBandEvent.
        mySession.CorProcess.Continue(1);
        return false;
      }

      Assertion.Assert(myCurrentState == State.ProcessRunning, "myCurrentState == State.ProcessRunning");
      WriteDebugEventForLLDB(preparedEvent);
      return true;
    }

    private bool ProcessInBandEvent(DEBUG_EVENT ev)
    {
      // Only exception events may arrive in-band.
      AssertOnlyExceptionCanBeInBound(ev, outOfBand: false);

      Assertion.Assert(myCurrentState != State.LLDBProcessesInBoundEvent, "myCurrentState != State.LLDBProcessesInBoundEvent");

      var preparedEvent = CorMixedModeUtils.PrepareEventForLldb(ev, CorMixedModeUtils.AsCor(mySession.MixedModeHost).LLDBProcessId);

      var exceptionCode = (DebugExceptionCode) ev.u.Exception.ExceptionRecord.ExceptionCode;
      // Exceptions other than breakpoint and single step are given to LLDB, the state is set here
      // directly, and the code is stored on the host; returning false stops the caller from
      // overwriting that state.
      if (exceptionCode != DebugExceptionCode.EXCEPTION_BREAKPOINT &&
          exceptionCode != DebugExceptionCode.EXCEPTION_SINGLE_STEP)
      {
        WriteDebugEventForLLDB(preparedEvent);

        SetState(State.LLDBProcessesInBoundEventExpectedToJustContinueDebugEvent);

        CorMixedModeUtils.AsCor(mySession.MixedModeHost).UnHandledExceptionCode = exceptionCode;

        // LLDB is expected to just continue from this event
        return false;
      }

      // For breakpoints and single steps, the thread's current exception is cleared before LLDB
      // gets the event.
      mySession.CorProcess.ClearCurrentException((int) ev.dwThreadId);

      Assertion.Assert(myCurrentState == State.ProcessRunning, "myCurrentState == State.ProcessRunning");

      // The first in-band breakpoint must be a breakpoint and is only forwarded; each later one
      // also sends a native stop to the IDE from the main thread.
      if (!myLoaderBreakpointMet)
      {
        Assertion.Assert(exceptionCode == DebugExceptionCode.EXCEPTION_BREAKPOINT, "exceptionCode == DebugExceptionCode.EXCEPTION_BREAKPOINT");
        WriteDebugEventForLLDB(preparedEvent);
        myLoaderBreakpointMet = true;
      }
      else
      {
        mySession.QueuedTasks.QueueRuntimeEventToMainThread("Native event", () =>
        {
          CorMixedModeUtils.SendStopNativeEventToIdea(mySession, ev.dwThreadId);
        });

        WriteDebugEventForLLDB(preparedEvent);
      }

      return true;
    }

    /// <summary>
    /// Each event LLDB is to handle goes through myMemoryManager.
    /// </summary>
    private void WriteDebugEventForLLDB(DEBUG_EVENT ev) => myMemoryManager.WriteEventToBeProcessedByLldb(ev);

    private static void AssertOnlyExceptionCanBeInBound(DEBUG_EVENT ev, bool outOfBand)
    {
      Assertion.Assert(outOfBand || (!outOfBand && ev.dwDebugEventCode == (uint)DebugEventCode.EXCEPTION_DEBUG_EVENT),
        "outOfBand || (!outOfBand && ev.dwDebugEventCode == (uint)DebugEventCode.EXCEPTION_DEBUG_EVENT)");
    }

    // MelbeTra disable once IdentifierTypo
    private void UnManagedContinue()
    {
      // On the main thread, native threads suspended for managed evaluation are resumed first;
      // then the session continues from LLDB if the managed runtime is loaded and not terminating,
      // otherwise the process is continued with 0, asserting success.
      myLogger.Info("Processing an unmanaged continue");
      mySession.QueuedTasks.QueueRuntimeEventToMainThread("Unmanaged continue", () =>
      {
        // Resume the native threads suspended for managed evaluation before continuing
        CorMixedModeUtils.AsCor(mySession.MixedModeHost).ResumeSuspendedNativeThreadsForManagedEvaluation();

        // Once the managed runtime is loaded, the session continues the process
        if (mySession.IsManagedRuntimeLoaded && myCurrentState != State.Termination)
        {
          mySession.ContinueFromLLDB();
        }
        else
        {
          // MelbeTra disable once IdentifierTypo
          HResultsEx.AssertSucceeded(mySession.CorProcess.Continue(0));
        }
      });
    }

    /// <summary>
    /// Returns false for out-of-band events or when no evaluation runs; otherwise the in-band
    /// exception is continued on the main thread, skipping a hit breakpoint, and reported as
    /// debugger output.
    /// </summary>
    private bool SkipInBandEventOnEvaluating(WinDebugEvent inBandEvent)
    {
      if (inBandEvent.OutOfBand || !mySession.IsEvaluating)
        return false;

      myLogger.Trace("Received an in-band event while managed evaluation");
      Assertion.Assert(inBandEvent.Event.dwDebugEventCode == (uint)DebugEventCode.EXCEPTION_DEBUG_EVENT,
          "inBandEvent.Event.dwDebugEventCode == (uint)DebugEventCode.EXCEPTION_DEBUG_EVENT");
      mySession.QueuedTasks.QueueRuntimeEventToMainThread("Continue from exception event while managed evaluation", () =>
      {
        var ev = inBandEvent.Event;

        if (ev.u.Exception.ExceptionRecord.ExceptionCode == (uint)DebugExceptionCode.EXCEPTION_BREAKPOINT)
        {
          CorMixedModeUtils.SkipBreakpointOnEvaluation(mySession, ev);
        }

        mySession.CorProcess.Continue(0);
        mySession.OnDebuggerOutput(false, "Native exception during managed evaluation continued. " + ev.PresentException());
      });

      return true;
    }

    private void ThrowEventIsNotExpected(IEvent ev)
    {
      throw new InvalidOperationException($"Transition from {myCurrentState} by {ev} is not expected");
    }

    public void AddWindowsEvent(DEBUG_EVENT ev, bool outOfBand)
    {
      // Callable from any thread; the outOfBand flag selects which handling path the event takes.
      myEvents.Add(new WinDebugEvent(ev, outOfBand));
    }

    public void AddSendStopEventToLLDB(DEBUG_EVENT ev, bool allowDuplicates)
    {
      // The allowDuplicates argument is stored as isFromPause, which permits the request while
      // LLDB is already processing an in-band event.
      myEvents.Add(new SendEventToLLDB(ev, allowDuplicates));
    }

    public void AddLLDBContinueFromDebugEvent()
    {
      // Signals that LLDB has finished with the event it was last given.
      myEvents.Add(new LLDBContinueFromDebugEvent());
    }

    public void SendTerminationEvent()
    {
      // Processed in order with the other events, or first among the leftovers if the lifetime has
      // already ended.
      myEvents.Add(new OnTermination());
    }

    enum State
    {
      ProcessRunning,

      LLDBProcessesInBoundEvent,
      /// <summary>
      /// LLDB got an in-band exception other than breakpoint or single step and is expected just to
      /// continue.
      /// </summary>
      LLDBProcessesInBoundEventExpectedToJustContinueDebugEvent,
      LLDBProcessesOutBandEvent,
      /// <summary>
      /// LLDB is processing an out-of-band event taken from the postponed queue while an in-band
      /// event is still pending.
      /// </summary>
      LLDBProcessesPostponedOutOfBandEvent,

      Termination
    }

    // MelbeTra disable InconsistentNaming
    private record struct WinDebugEvent(DEBUG_EVENT Event, bool OutOfBand) : IEvent;

    private record struct SendEventToLLDB(DEBUG_EVENT Event, bool isFromPause) : IEvent;

    private record struct LLDBContinueFromDebugEvent : IEvent
    {
    }

    private record struct OnTermination : IEvent
    {
    }
    // MelbeTra restore InconsistentNaming
  }
}
