/*
 * Decides what happens when a function breakpoint inside the core library is hit while the thread
 * has an active exception and support for breaking on user-unhandled exceptions is enabled.
 * TryHandleBreakpoint runs a chain of checks, and any failing check returns NotApplicable. Once
 * every check passes, it looks at the caller of the top frame for
 * DebuggerDisableUserUnhandledExceptionsAttribute. For a MoveNext caller, it also looks at the
 * kickoff method found through the method trait factory. When the attribute is found, a
 * synthesized catch-handler-found event goes to the exception events processor, and that event's
 * Continue flag picks the result.
 */
using Debugger.Common;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Win32.Breakpoints;
using Mono.Debugging.Win32.CallStacks;
using Mono.Debugging.Win32.CorAppDomainsInfo;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.MethodSemantics.Traits;
using Mono.Debugging.Win32.RuntimeEventProcessing;
using Mono.Debugging.Win32.Steppers;
using Mono.Debugging.Win32.Threads;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.ComInterop.Eventing;

namespace Mono.Debugging.Win32.Exceptions;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class UserUnhandledBreakpointHandler : IBreakpointHandler
{
  private readonly CorDebuggerSession mySession;
  private readonly CorMethodTraitFactory myTraitFactory;

  private static readonly ILogger ourLogger = Logger.GetLogger<UserUnhandledBreakpointHandler>();

  public UserUnhandledBreakpointHandler(CorDebuggerSession session, CorMethodTraitFactory traitFactory)
  {
    mySession = session;
    myTraitFactory = traitFactory;
  }

  [Injected]
  public CorThreadsManager ThreadsManager { get; protected internal set; }

  [Injected]
  public CorBreakpointsManager BreakpointsManager { get; protected internal set; }

  [Injected]
  public CorAppDomainsManager AppDomainsManager { get; protected internal set; }

  [Injected]
  public CorExceptionEventsProcessor ExceptionEventsProcessor { get; protected internal set; }

  public IDebuggerSessionOptions DebuggerSessionOptions => mySession.Options;

  public HandleBreakpointResult TryHandleBreakpoint(ICorThread thread, ICorDebugBreakpoint breakpoint)
  {
    // The option check comes first, so when the feature is off every breakpoint is left to other
    // handlers.
    if (!DebuggerSessionOptions.SupportForDebuggerBreakWhenUserUnhandledExceptionEnabled.HasTrueValue())
      return HandleBreakpointResult.NotApplicable;
    
    var functionBreakpoint = breakpoint.QueryInterfaceOrNull<ICorDebugFunctionBreakpoint>();
    if (functionBreakpoint == null)
    {
      ourLogger.Trace("Breakpoint is not a function breakpoint");
      return HandleBreakpointResult.NotApplicable;
    }

    var module = functionBreakpoint.GetFunction().GetModule();
    if (!AppDomainsManager.GetOrCreateModuleInfo(module).IsCorLib)
    {
      ourLogger.Trace("Breakpoint is not in CorLib");
      return HandleBreakpointResult.NotApplicable;
    }

    var t = ThreadsManager.GetThread(thread);
    var topFrame = t.CallStack.TopFrame;
    if (topFrame == null)
    {
      ourLogger.Trace("Top frame is null");
      return HandleBreakpointResult.NotApplicable;
    }

    if (t.ActiveException == null)
    {
      ourLogger.Trace("No active exception");
      return HandleBreakpointResult.NotApplicable;
    }

    var backendBreakpoint = BreakpointsManager.GetBreakpoint(breakpoint);
    // Only breakpoints that the manager maps to this backend type belong here; other corlib
    // breakpoints hit during an exception fall through to other handlers.
    if (backendBreakpoint is not BreakForUserUnhandledExceptionBreakpoint)
    {
      ourLogger.Trace("Breakpoint is not related to user unhandled exception processing");
      return HandleBreakpointResult.NotApplicable;
    }

    // The top frame is the corlib method that holds the breakpoint, so the attribute is looked for
    // on the method that called it.
    var callerFrame = topFrame.CallerFrame;
    if (!HasDebuggerDisableUserUnhandledExceptionsAttribute(callerFrame))
    {
      ourLogger.Trace("Caller method is not marked with System.Diagnostics.DebuggerDisableUserUnhandledExceptionsAttribute attribute");
      // Without the attribute, the handler returns ContinueExecution instead of raising an
      // exception event.
      return HandleBreakpointResult.ContinueExecution;
    }

    // The event is built against the caller's frame with the catch-handler-found callback type and
    // is flagged as raised from inside the user-unhandled break; the two zero arguments are passed
    // as they stand.
    var eventArgs = new CorException2EventArgs(thread.CorDebugThread.GetAppDomain(), thread.CorDebugThread,
      StackFrameEx.CorFrame(callerFrame).GetCorDebugFrame(), 0, CorDebugExceptionCallbackType.DEBUG_EXCEPTION_CATCH_HANDLER_FOUND, 0)
    {
      IsInsideBreakForUserUnhandledException = true
    };
    ExceptionEventsProcessor.OnException2(eventArgs);
    // The processor reports back through Continue: false yields Handled, and true yields
    // ContinueExecution.
    if (!eventArgs.Continue)
      return HandleBreakpointResult.Handled;
    return HandleBreakpointResult.ContinueExecution;
  }

  private bool HasDebuggerDisableUserUnhandledExceptionsAttribute([CanBeNull] IStackFrame frame)
  {
    if (frame == null)
      return false;

    var method = frame.GetMetadataMethodLite();
    if (method == null)
      return false;

    if (method.HasCustomAttribute("System.Diagnostics.DebuggerDisableUserUnhandledExceptionsAttribute"))
      return true;

    // The async or iterator MoveNext body runs the user's code, but the attribute is declared on
    // the kickoff method that created the state machine, so that method is checked too.
    if (method.Name == "MoveNext"
        && TryGetKickOffMethod(frame, out var kickoffMethod)
        && kickoffMethod != null
        && kickoffMethod.HasCustomAttribute("System.Diagnostics.DebuggerDisableUserUnhandledExceptionsAttribute"))
      return true;

    return false;
  }

  /// <summary>
  /// Returns true as soon as one of the three MoveNext traits matches, even when the kickoff lookup
  /// then yields null; the caller checks kickoffMethod for null separately. Its only caller passes
  /// a frame already checked for null.
  /// </summary>
  private bool TryGetKickOffMethod([CanBeNull] IStackFrame frame, [CanBeNull] out IMetadataMethod kickoffMethod)
  {
    kickoffMethod = null;

    var function = frame.GetFunction();
    var module = function.GetModule();

    var methodInfo = CorMetadataUtil.GetMethodInfo(function, mySession);
    var method = methodInfo?.Method;
    if (method == null)
      return false;

    const SymbolsSourceType dbgLoader = SymbolsSourceType.DbgLoader;
    // Traits are tried in this order: async state machine, async iterator, plain iterator; the
    // first match decides.
    if (myTraitFactory.TryGetTrait<AsyncStateMachineMoveNext>(method, out var asyncStateMachineMoveNext))
    {
      kickoffMethod = asyncStateMachineMoveNext.TryGetKickoff(module, dbgLoader);
      return true;
    }

    if (myTraitFactory.TryGetTrait<AsyncIteratorMoveNext>(method, out var asyncIteratorMoveNext))
    {
      kickoffMethod = asyncIteratorMoveNext.TryGetKickoff(module, dbgLoader);
      return true;
    }

    if (myTraitFactory.TryGetTrait<IteratorMoveNext>(method, out var iteratorMoveNext))
    {
      kickoffMethod = iteratorMoveNext.TryGetKickoff(module, dbgLoader);
      return true;
    }

    return false;
  }
}
