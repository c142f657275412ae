/*
 * Decides how the debugger reacts to managed exception callbacks: resume, stop at once, or
 * intercept the exception and stop later after unwinding. OnException2 filters out exceptions
 * raised during evaluations. OnException2Core then asks GetTargetEventArgs whether a break is
 * wanted, which depends on catchpoints and on the unhandled and user-unhandled options. When the
 * exception comes from user code and can be intercepted, it pins the exception per thread with a
 * throw IP. It then waits for that thread's next unwind event, moves the frame IP back to the
 * throw point and raises the break there. The per-thread dictionary also feeds
 * GetExceptionForThread, and its entries are dropped when a frame IP changes or a later catch or
 * unhandled callback arrives.
 */
using Debugger.Common.ManagedSymbols;
using JetBrains;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.ComInterop.Eventing;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.UI.Interop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using SharpGen.Runtime;

namespace Mono.Debugging.Win32.RuntimeEventProcessing
{
  /// <summary>
  /// ExternalCodeInfoProvider is filled by property injection, not by the constructor, so it cannot
  /// be used inside the constructor.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorExceptionEventsProcessor
  {
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly CorDebuggerSession mySession;
    private readonly CorRuntimeEventProcessor myEventProcessor;
    [Injected] internal CorExternalCodeInfoProvider ExternalCodeInfoProvider { get; set; }


    /// <summary>
    /// Holds one entry per thread with an intercepted exception: a pinned handle to the exception
    /// object and the IL offset to rewind to. Having an entry makes later callbacks on that thread
    /// skip re-intercepting. Entries are disposed and removed only through
    /// InvalidateActiveExceptionForThread.
    /// </summary>
    private readonly Dictionary<ICorDebugThread, PinnedExceptionInfo> myActiveExceptionsByThread =
      new Dictionary<ICorDebugThread, PinnedExceptionInfo>();

    public CorExceptionEventsProcessor(Lifetime lifetime, ILogger logger, CorDebuggerSession session,
      CorRuntimeEventProcessor eventsProcessor)
    {
      myLifetime = lifetime;
      myLogger = logger;
      mySession = session;
      myEventProcessor = eventsProcessor;

      // Any IP change on a frame drops that thread's pinned exception, so an old throw IP is not
      // reused after execution has been moved.
      eventsProcessor.OnFrameIPChanged.Advise(lifetime, OnFrameIPChanged);
    }

    /// <summary>
    /// e.Continue carries the resume decision: true lets the debuggee run on, false keeps it
    /// stopped.
    /// </summary>
    public void OnException2(CorException2EventArgs e)
    {
      // Wasn't stopped at any breakpoint and evaluation is running.
      // NeedStopOnBreakpoint flag is needed because evaluation could happen because exception is occured.
      // So we check if we were to stop on any breakpoint 
      myLogger.Trace($"OnException2, event type = {e.EventType}");
      // During an evaluation, exceptions are resumed only when no breakpoint stop was requested;
      // otherwise they go through normal processing.
      if (mySession.IsEvaluating && !mySession.NeedStopOnBreakpoint)
      {
        myLogger.Warn("Exception happens on evaluation under lock, continue.");
        myLogger.Warn(
          "Current evaluations: [" +
          string.Join(", ", mySession.EvaluationInfos.Select(info => info.EvalDescription)) + "]");
        e.Continue = true;
        return;
      }

      // Stopped is the default; OnException2Core sets Continue back to true on each path that
      // resumes.
      e.Continue = false;

      try
      {
        OnException2Core(e);
      }
      catch (Exception exception)
      {
        // If the decision itself fails, the debuggee is resumed rather than left stopped with no
        // target event raised.
        myLogger.Error(exception, "Failed to execute OnException2Core. Resume process");
        e.Continue = true;
      }
    }

    private bool IsCorDebugExceptionHandlerInAllowBreakpointsMode(CorException2EventArgs e)
    {
      return mySession.NeedStopOnBreakpoint &&
             e.EventType == CorDebugExceptionCallbackType.DEBUG_EXCEPTION_CATCH_HANDLER_FOUND &&
             e.Offset == -1;
    }

    private void OnException2Core(CorException2EventArgs e)
    {
      var thread = e.Thread;
      // contains records whether the thread had an entry before this callback. It stays true even
      // if the entry is invalidated just below, so the check further down still skips this
      // callback.
      var contains = myActiveExceptionsByThread.TryGetValue(thread, out PinnedExceptionInfo info);
      // Entries for handled exceptions are dropped on catch-handler-found or unhandled callbacks;
      // entries flagged unhandled are kept.
      if (info != null && !info.IsUnhandled)
      {
        // Don't remove unhandled exception info, because it will be needed to process unwind
        if (e.EventType == CorDebugExceptionCallbackType.DEBUG_EXCEPTION_CATCH_HANDLER_FOUND ||
            e.EventType == CorDebugExceptionCallbackType.DEBUG_EXCEPTION_UNHANDLED)
        {
          myLogger.Trace("Invalidate exception for thread, because exception should skip");
          InvalidateActiveExceptionForThread(thread);
        }
      }


      // Null args means no break is wanted (first-chance callbacks, disabled options, a catchpoint
      // that does not apply), so the process resumes.
      var args = GetTargetEventArgs(e);
      if (args == null)
      {
        myLogger.Trace("Decided to continue execution.");
        e.Continue = true;
        return;
      }

      // Interception needs both an ICorDebugThread2 and an IL frame; without either, the break is
      // raised at the current position.
      var managedThread = thread.QI<ICorDebugThread2>();
      var exceptionFrame = TryGetActiveFrame(e)?.QI<ICorDebugILFrame>();
      if (managedThread == null || exceptionFrame == null)
      {
        OnExceptionBreak(args, e);
        return;
      }

      // A thread that already stopped for an intercepted exception is not intercepted again.
      if (contains)
      {
        myLogger.Trace("Skip exception, because we've already stopped at this exception");
        e.Continue = true;
        return;
      }

      // Exceptions thrown in external code break immediately instead of being intercepted.
      if (!ExceptionOccursInUserCode(e))
      {
        OnExceptionBreak(args, e);
        return;
      }

      // InterceptCurrentException asks the runtime to unwind up to exceptionFrame instead of
      // running the handler; if that fails, the break happens in place.
      if (!managedThread.InterceptCurrentException(exceptionFrame).SUCCEEDED())
      {
        myLogger.Trace("Could not intercept current exception");
        OnExceptionBreak(args, e);
        return;
      }

      // An inexact IP mapping is refined by searching the IL for the actual throw opcode.
      var (throwIp, throwIpMappingResult) = exceptionFrame.GetIPAndMappingResult();
      myLogger.Trace()?.Log($"Exception frame throw ip: {throwIp}, mapping result: {throwIpMappingResult}");
      if (throwIpMappingResult != CorDebugMappingResult.MAPPING_EXACT)
      {
        // This is a fuzzy mapping. We should try to improve it by finding 'throw' instruction
        throwIp = TryGetRealThrowIp(exceptionFrame, throwIp);
      }

      // Pinning keeps the exception value readable after the interception unwinds the stack.
      myActiveExceptionsByThread[e.Thread] = GetPinnedExceptionInfo(e, throwIp);

      var initialThreadId = e.Thread.GetThreadId();
      // AdviseUntil keeps the handler while it returns false. Unwind events from other threads
      // leave it subscribed; the first unwind on the same thread rewinds the IP, raises the break
      // and unsubscribes.
      myEventProcessor.OnExceptionUnwind2.AdviseUntil(myLifetime, unwind2EventArgs =>
      {
        if (initialThreadId != unwind2EventArgs.Thread.GetThreadId())
        {
          return false;
        }

        // It is rare case when running outside of breakpoint mode, but it can happen
        if (myActiveExceptionsByThread.TryGetValue(unwind2EventArgs.Thread, out var exceptionInfo))
        {
          myLogger.Catch(() =>
          {
            // The active frame is fetched again after SetIP rather than reusing the frame object
            // that was just modified.
            ICorDebugILFrame GetActiveILFrame() => unwind2EventArgs.Thread.GetActiveFrame().QI<ICorDebugILFrame>()
              .NotNull("Active frame must not be null");

            GetActiveILFrame().SetIP(exceptionInfo.ThrowIp).AssertSucceeded("Can't set ip");
            var activeFrame = GetActiveILFrame();
            var (ip, result) = activeFrame.GetIPAndMappingResult();
            // If the IP did not land on the throw offset, it falls back to the last sequence point
            // at or before it. Example: throw IP 0x12 with sequence points at 0x00, 0x0A and 0x18
            // gives IP 0x0A.
            if (ip != exceptionInfo.ThrowIp)
            {
              myLogger.Warn($"Current frame IP ({ip}) differs from required ({exceptionInfo.ThrowIp}). Trying to set ip to sequence point start offset");
              // We got to fuzzy point mapping, i.e. 'nop'
              // Therefore, the thing we should do is to get closest sequence point that starts BEFORE our position and set ip to it.
              var methodSymbol = CorSymbolUtil.GetSymbolMethod(activeFrame.GetFunction(), mySession, readAdditionalSequencePoints: false);
              var sequencePoint = methodSymbol?.SequencePoints.LastOrDefault(sp => sp.Offset <= exceptionInfo.ThrowIp);
              if (sequencePoint != null)
              {
                activeFrame.SetIP((uint)sequencePoint.Offset).AssertSucceeded("Can't set ip");
              }
              else
              {
                myLogger.Warn($"Can't find sequence point that has less offset than exception throw ip ({exceptionInfo.ThrowIp})");
              }
            }
          });
        }

        // The break is raised even when the rewind failed, because myLogger.Catch only logs errors
        // thrown inside it.
        OnExceptionBreak(args, unwind2EventArgs);
        return true;
      });
      // Resuming lets the runtime carry out the interception; the actual stop happens in the
      // unwind handler above.
      e.Continue = true;
    }

    /// <summary>
    /// Returns the offset of the first throw opcode at or after initialThrowIp that lies within the
    /// same sequence-point range. Example: initial IP 0x10, enclosing point 0x0C, next point 0x20
    /// and a throw at 0x1A gives 0x1A. It falls back to initialThrowIp when there is no IL body, no
    /// enclosing point, no match or an exception.
    /// </summary>
    private uint TryGetRealThrowIp(ICorDebugILFrame exceptionFrame, uint initialThrowIp)
    {
      try
      {
        if (!exceptionFrame.GetFunction().TryReadIlMethodBody(mySession, out MethodBody body))
        {
          return initialThrowIp;
        }

        var symbolMethod = CorSymbolUtil.GetSymbolMethod(exceptionFrame.GetFunction(), mySession, readAdditionalSequencePoints: false);
        var containingSequencePoint = symbolMethod?.SequencePoints.LastOrDefault(sp => sp.Offset <= initialThrowIp);
        if (containingSequencePoint == null)
        {
          return initialThrowIp;
        }

        // A null next sequence point means the enclosing range runs to the end of the method.
        var nextSequencePoint = symbolMethod.SequencePoints.FirstOrDefault(sp => sp.Offset > initialThrowIp);

        // SkipWhile starts the scan at initialThrowIp, so a throw before the reported IP is never
        // chosen, even when it lies in the same range.
        var foundInstr = body.Instructions
          .SkipWhile(x => x.Offset < initialThrowIp)
          .FirstOrDefault(x =>
            x.Offset >= containingSequencePoint.Offset
            && (nextSequencePoint == null || x.Offset < nextSequencePoint.Offset)
            && x.Code == Opcodes.Throw
          );

        if (foundInstr != null)
        {
          myLogger.Trace($"Found throw instruction in method body, ip = {foundInstr.Offset}");
          if (foundInstr.Offset != initialThrowIp)
          {
            myLogger.Warn($"Throw instruction has a different offset, initial throw ip: {initialThrowIp}, real throw ip: {foundInstr.Offset}");
            return (uint) foundInstr.Offset;
          }
        }
        else
        {
          myLogger.Warn("Wasn't able to find throw instruction in current function body");
          myLogger.Trace()?.Log("Full list of instructions: [" +
                               string.Join(Environment.NewLine, body.Instructions.Select(inst => $"{inst}")) + "]");
        }
      }
      catch (Exception e)
      {
        myLogger.Error(e);
      }

      return initialThrowIp;
    }

    /// <summary>
    /// The exception is read from the thread at callback time. The unhandled flag keeps the entry
    /// alive through later catch or unhandled callbacks.
    /// </summary>
    private static PinnedExceptionInfo GetPinnedExceptionInfo(CorException2EventArgs e, uint throwIp)
    {
      var exception = e.Thread.GetCurrentException();
      var unhandled = e.EventType == CorDebugExceptionCallbackType.DEBUG_EXCEPTION_UNHANDLED;

      return new PinnedExceptionInfo(exception, unhandled, throwIp);
    }

    /// <summary>
    /// Shared stop path. It notifies about a break during an evaluation when a breakpoint stop was
    /// requested outside eval-on-break. It then resets cached handles, deactivates steppers, makes
    /// this thread active, fills in process and thread, and raises the target event.
    /// </summary>
    private void OnExceptionBreak(TargetEventArgs args, CorThreadEventArgs e)
    {
      if (mySession.NeedStopOnBreakpoint && !mySession.IsEvalOnBreak)
      {
        mySession.OnBreakOnEvaluation.Fire();
      }

      e.Continue = false;
      mySession.ResetTimeStampHandlesAndThreads();
      mySession.Stepper.DeactivateAll();
      mySession.ThreadsManager.SetActiveThread(mySession.ThreadsManager.GetThread(CorThread.Create(e.Thread)));
      args.Process = mySession.GetProcessInfo();
      args.Thread = mySession.ThreadsManager.GetThread(CorThread.Create(e.Thread));
      mySession.OnTargetEvent(args);
    }

    /// <summary>
    /// First-chance callbacks never break here. An unknown callback type throws, and OnException2
    /// turns that into a resume.
    /// </summary>
    private TargetEventArgs GetTargetEventArgs(CorException2EventArgs e)
    {
      switch (e.EventType)
      {
        case CorDebugExceptionCallbackType.DEBUG_EXCEPTION_FIRST_CHANCE:
        case CorDebugExceptionCallbackType.DEBUG_EXCEPTION_USER_FIRST_CHANCE:
          return null;
        case CorDebugExceptionCallbackType.DEBUG_EXCEPTION_CATCH_HANDLER_FOUND:
          return GetArgsForHandledException(e, ExceptionOccursInUserCode(e));
        case CorDebugExceptionCallbackType.DEBUG_EXCEPTION_UNHANDLED:
          return GetArgsForUnhandledException(e);
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Anything not classified as ExternalCode counts as user code here, which is looser than
    /// IsUserCodeHandlerFrame's check for exactly UserCode. A null frame from TryGetActiveFrame is
    /// passed to the provider as is.
    /// </summary>
    private bool ExceptionOccursInUserCode(CorEventArgs e)
    {
      var frame = TryGetActiveFrame(e);
      var special = ExternalCodeInfoProvider.GetFrameInfo(frame);
      var occurred = special != ExternalCodeInfo.ExternalCode;
      myLogger.Trace($"Exception occurs in user code = {occurred}");
      return occurred;
    }


    /// <summary>
    /// Returns null, and logs the error, when the thread's active frame cannot be read.
    /// </summary>
    [CanBeNull]
    private ICorDebugFrame TryGetActiveFrame(CorEventArgs e)
    {
      try
      {
        return e.Thread.GetActiveFrame();
      }
      catch (Exception exception)
      {
        myLogger.Error(exception, $"Failed to get active frame");
        return null;
      }
    }

    /// <summary>
    /// Unhandled exceptions break only when the option is enabled; the args record whether the
    /// throw site is user code.
    /// </summary>
    [CanBeNull]
    private TargetEventArgs GetArgsForUnhandledException(CorException2EventArgs e)
    {
      if (!mySession.Options.BreakOnUnhandledExceptions)
      {
        myLogger.Trace($"Break on unhandled exceptions is {mySession.Options.BreakOnUnhandledExceptions}.");
        return null;
      }

      var occurred = ExceptionOccursInUserCode(e);
      return new UnhandledExceptionTargetEventArgs(occurred);
    }

    /// <summary>
    /// Checks run in order: first the user-unhandled rule (handler outside user code, option on,
    /// user code higher in the stack), then catchpoint presence, enabled state and condition, then
    /// the JustMyCode filter.
    /// </summary>
    [CanBeNull]
    private TargetEventArgs GetArgsForHandledException(CorException2EventArgs e, bool exceptionOccursInUserCode)
    {
      var handlerIsInUserCode = IsUserCodeHandlerFrame(e.Frame);
      var catchpoint = mySession.GetCatchpoint(e, exceptionOccursInUserCode);

      // As a local function, the top frame is fetched only when this check runs; a missing top
      // frame counts as no break.
      bool CatchpointIsMissingOrNotValid()
      {
        var topFrame = mySession.ThreadsManager.GetThread(CorThread.Create(e.Thread)).CallStack.TopFrame;
        if (topFrame == null)
        {
          return true;
        }

        return catchpoint == null ||
               !catchpoint.Enabled ||
               BreakEventsUtil.ShouldContinueOnCatchpoint(catchpoint, exceptionOccursInUserCode, myLogger, mySession,
                                                          topFrame, mySession.GetCurrentException(e));
      }

      myLogger.Trace($"Exception handled is in user code = {handlerIsInUserCode}");
      myLogger.Trace($"Catchpoint for exception = {catchpoint}");
      if (!handlerIsInUserCode &&
          mySession.Options.BreakOnUserUnhandledExceptions &&
          e.Frame.HasUserCodeFrameHigher(ExternalCodeInfoProvider))
      {
        return GetArgsForUserUnhandedException(e, exceptionOccursInUserCode, catchpoint);
      }

      if (CatchpointIsMissingOrNotValid())
      {
        myLogger.Trace("Catchpoint is null, disabled or doesn't have break condition fulfilled, continue.");
        return null;
      }

      // catchpoint is non-null here because CatchpointIsMissingOrNotValid returned false.
      if (catchpoint.JustMyCode && !exceptionOccursInUserCode)
      {
        myLogger.Trace("Catchpoint is only for my code, exception frame is outside my code, continue.");
        return null;
      }

      return new HandledExceptionTargetEventArgs(isUnhandled: false, exceptionOccursInUserCode,
                                                 catchpoint.ExceptionName);
    }

    /// <summary>
    /// Only frames classified exactly as UserCode count; every other classification is treated as
    /// not user code.
    /// </summary>
    private bool IsUserCodeHandlerFrame(ICorDebugFrame frame)
    {
      var special = ExternalCodeInfoProvider.GetFrameInfo(frame);
      if (special != ExternalCodeInfo.UserCode)
      {
        return false;
      }

      return true;
    }

    private bool IsUserFrameCompilerGenerated(ICorDebugFrame frame)
    {
      var ilFrame = frame.QI<ICorDebugILFrame>();
      if (ilFrame == null)
      {
        return false;
      }

      var function = ilFrame.GetFunction();
      var metadata = mySession.GetMetadataForModule(function.GetModule());
      if (metadata == null)
      {
        return false;
      }

      var metadataFunction = metadata.GetMethodFromToken((MetadataToken) function.GetToken());
      if (metadataFunction == null)
      {
        return false;
      }

      return metadataFunction.OwnerType.Type.HasCustomAttribute("System.Runtime.CompilerServices.CompilerGeneratedAttribute");
    }

    /// <summary>
    /// A matching catchpoint turns a user-unhandled exception into a catchpoint break that is still
    /// flagged unhandled. Without a catchpoint it breaks unless the exception type or any of its
    /// base types is on the ignore list.
    /// </summary>
    [CanBeNull]
    private TargetEventArgs GetArgsForUserUnhandedException(CorException2EventArgs e, bool exceptionOccursInUserCode,
                                                            [CanBeNull] Catchpoint catchpoint)
    {
      myLogger.Trace()?.Log(
        "Exception is not in user code, break on user-unhandled exceptions is enabled, call stack contains user code.");
      if (catchpoint != null)
      {
        myLogger.Trace()?.Log("Found catchpoint, treat this exception as handled");
        var topFrame = mySession.ThreadsManager.GetThread(CorThread.Create(e.Thread)).CallStack.TopFrame;
        if (topFrame == null)
        {
          myLogger.Warn($"Unable to get top frame while processing user-unhandled exception with catchpoint, continue");
          return null;
        }

        if (BreakEventsUtil.ShouldContinueOnCatchpoint(catchpoint, exceptionOccursInUserCode, myLogger, mySession,
          topFrame, mySession.GetCurrentException(e)))
        {
          return null;
        }
        return new HandledExceptionTargetEventArgs(isUnhandled: true, exceptionOccursInUserCode, catchpoint.ExceptionName);
      }

      // Nested-type "+" separators are replaced by "." on both lists, so "Outer+Inner" matches
      // "Outer.Inner".
      var resultExceptionTypes = mySession.GetCurrentExceptionWithBaseTypes(e)
        .Select(element => element.Replace("+", "."))
        .ToList();
      var ignoreList = mySession.Options.UserUnhandledExceptionsIgnoreList
        .ToList(element => TypeNamingUtil.NormalizeTypeName(element).Replace("+", "."));
      myLogger.Trace()?.Log($"Current exception list [{string.Join(", ", resultExceptionTypes)}], ignore list [{string.Join(", ", ignoreList)}]");
      if (resultExceptionTypes.Any(exception => ignoreList.Contains(exception)))
      {
        myLogger.Info($"Current exception list [{string.Join(", ", resultExceptionTypes)}] intersects with ignore list [{string.Join(", ", ignoreList)}], continue on user-unhandled exception");
        return null;
      }

      return new HandledExceptionTargetEventArgs(isUnhandled: true, exceptionOccursInUserCode, null);
    }

    /// <summary>
    /// Prefers the pinned exception from an interception and otherwise falls back to the thread's
    /// current exception.
    /// </summary>
    [CanBeNull]
    public ICorDebugValue GetExceptionForThread([NotNull] ICorDebugThread thread)
    {
      return myActiveExceptionsByThread.GetValueSafe(thread)?.Exception ?? thread.GetCurrentException();
    }

    private void OnFrameIPChanged(FrameIPChangeArg frameIPChange)
    {
      myLogger.Trace("Invalidate exception for thread, because frame ip changed");
      InvalidateActiveExceptionForThread(frameIPChange.Thread);
    }

    /// <summary>
    /// The pinned handle is released before its entry is removed; a thread without an entry makes
    /// this a no-op.
    /// </summary>
    private void InvalidateActiveExceptionForThread(ICorDebugThread thread)
    {
      var current = myActiveExceptionsByThread.GetValueSafe(thread);
      current?.Dispose();
      myActiveExceptionsByThread.Remove(thread);
    }

    /// <summary>
    /// Owns a pinned handle to the exception value, so Exception stays readable while the entry
    /// exists; Dispose releases that handle.
    /// </summary>
    private class PinnedExceptionInfo : IDisposable
    {
      public bool IsUnhandled { get; }
      private PinnedICorDebugValueCookie<ICorDebugValue> myValueCookie;

      public uint ThrowIp { get; }

      public ICorDebugValue Exception => myValueCookie.Value;

      public PinnedExceptionInfo([NotNull] ICorDebugValue exception, bool isUnhandled, uint throwIp)
      {
        IsUnhandled = isUnhandled;
        ThrowIp = throwIp;
        myValueCookie = exception.GetPinnedValueCookie();
      }

      public void Dispose()
      {
        myValueCookie.Dispose();
      }
    }
  }
}
