/*
 * Wraps a CorDebug function breakpoint that is bound inside one module and ties it to a lifetime,
 * so the breakpoint is deactivated when that lifetime ends. Two bindings count as the same when
 * their concrete type, module, method token and IL offset match. The id used in log messages joins
 * the caller's id with the module name. The line and method subclasses differ only in their
 * constructors: a method breakpoint fixes the offset at 0 and always marks itself internal.
 */
using Mono.Debugging.Client;
using Mono.Debugging.Client.Breakpoints;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Util;

namespace Mono.Debugging.Win32.Breakpoints
{
  public abstract class CorBindingBreakpoint : IBindingBreakEvent<ICorDebugModule>
  {
    private readonly MetadataToken myMethodToken;
    private readonly Lifetime myLifetime;
    private readonly ICorDebugModule myModule;
    private readonly int myOffset;
    private readonly string myID;
    private IDebuggerBreakEvent myDebuggerBreakEvent;
    private readonly ILogger myLogger;

    [NotNull]
    public ICorDebugFunctionBreakpoint Breakpoint { get; }

    protected CorBindingBreakpoint(
      Lifetime lifetime,
      [NotNull] ILogger logger,
      [NotNull] ICorDebugModule module,
      [NotNull] ICorDebugFunctionBreakpoint breakpoint,
      MetadataToken methodToken,
      int offset,
      bool isInternalBreakEvent,
      string id)
    {
      myLifetime = lifetime;
      myModule = module;
      myLogger = logger;
      Breakpoint = breakpoint;
      myMethodToken = methodToken;
      myOffset = offset;
      // The module name is appended so that one logical id bound in several modules still gives
      // distinct log entries; for example, id "bp" in a module named "App" becomes "bp__App".
      myID = $"{id}__{module.GetNameSafe()}";
      IsInternalBreakEvent = isInternalBreakEvent;

      // Deactivation is registered as a termination callback; DisableBreakpointSafe swallows
      // failures so a dead breakpoint cannot throw out of lifetime termination.
      lifetime.OnTermination(DisableBreakpointSafe);
    }

    IDebuggerBreakEvent IBindingBreakEvent<ICorDebugModule>.DebuggerBreakEvent
    {
      get
      {
        // The wrapper is created on the first read and then reused, so every caller sees the same
        // event object.
        return myDebuggerBreakEvent ??= new DebuggerBreakEvent<ICorDebugBreakpoint>(Breakpoint, null);
      }
    }

    private void SetEnabled(bool value)
    {
      myLogger.Verbose($"{(value ? "activate" : "deactivate")} breakpoint: {myID}");
      Breakpoint.Activate(value);
    }

    /// <summary>
    /// Any exception from deactivation is discarded, including any failure to log the message.
    /// </summary>
    private void DisableBreakpointSafe()
    {
      try
      {
        SetEnabled(false);
      }
      catch
      {
        // ignore
      }
    }
    
    public bool IsInternalBreakEvent { get; }
    
    public bool Equals(IBindingBreakEvent<ICorDebugModule> bindingBreakEvent)
    {
      // The GetType check keeps a line breakpoint at offset 0 from matching a method breakpoint in
      // the same method; the breakpoint object, id and internal flag play no part in equality.
      return bindingBreakEvent is CorBindingBreakpoint breakpoint
             && breakpoint.GetType() == GetType()
             && breakpoint.myOffset == myOffset
             && breakpoint.myMethodToken == myMethodToken
             && breakpoint.myModule == myModule;
    }

    /// <summary>
    /// Compares module references, the same way Equals does.
    /// </summary>
    public bool ModuleEquals(ICorDebugModule module) => myModule == module;
  }

  public class CorBindingLineBreakpoint : CorBindingBreakpoint
  {
    public CorBindingLineBreakpoint(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] ICorDebugModule module, [NotNull] ICorDebugFunctionBreakpoint breakpoint, MetadataToken methodToken, int offset, bool isInternalBreakEvent, string id)
      : base(lifetime, logger, module, breakpoint, methodToken, offset, isInternalBreakEvent, id)
    {
    }
  }

  public class CorBindingMethodBreakpoint : CorBindingBreakpoint
  {
    /// <summary>
    /// Method breakpoints always bind at IL offset 0 and are always treated as internal.
    /// </summary>
    public CorBindingMethodBreakpoint(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] ICorDebugModule module, [NotNull] ICorDebugFunctionBreakpoint breakpoint, MetadataToken methodToken, string id)
      : base(lifetime, logger, module, breakpoint, methodToken, 0, true, id)
    {
    }
  }
}
