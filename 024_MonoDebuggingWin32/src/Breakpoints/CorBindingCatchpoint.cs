/*
 * Represents an exception catchpoint at the binding level, with no module of its own. Its enabled
 * state is a lock-guarded flag that depends on the catchpoint's lifetime. Once that lifetime ends,
 * the flag is forced to false, reads report false and writes are dropped. Two instances are equal
 * when their exception name and all break-condition flags match, so catchpoints with identical
 * settings are treated as one binding.
 */
using Mono.Debugging.Client.Breakpoints;
using Mono.Debugging.Client;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Lifetimes;

namespace Mono.Debugging.Win32.Breakpoints
{
  public class CorBindingCatchpoint : IBindingBreakEvent<ICorDebugModule>
  {
    public IDebuggerBreakEvent DebuggerBreakEvent { get; }

    public bool Enabled
    {
      get
      {
        // A read returns false whenever the lifetime is no longer alive, even if the flag was last
        // set to true.
        using var cookie = myCatchpoint.Lifetime.UsingExecuteIfAlive();
        lock (myLock)
          return cookie.Succeed && myIsEnabled;
      }
      set
      {
        // A write made after termination is ignored, so the flag cannot be switched back on.
        using var cookie = myCatchpoint.Lifetime.UsingExecuteIfAlive();
        if (!cookie.Succeed)
          return;
        
        lock (myLock)
          myIsEnabled = value;
      }
    }

    private readonly object myLock = new object();
    /// <summary>
    /// Starts disabled; nothing is enabled until a caller sets Enabled.
    /// </summary>
    private bool myIsEnabled = false;
    private readonly Catchpoint myCatchpoint;

    public CorBindingCatchpoint([NotNull] Catchpoint catchpoint)
    {
      myCatchpoint = catchpoint;
      // Termination clears the flag under the same lock the property uses.
      myCatchpoint.Lifetime.OnTermination(() =>
      {
        lock (myLock)
          myIsEnabled = false;
      });
    }

    public bool IsInternalBreakEvent => true;

    public bool Equals(IBindingBreakEvent<ICorDebugModule> bindingBreakEvent)
    {
      return bindingBreakEvent is CorBindingCatchpoint catchpoint 
             && myCatchpoint.IncludeSubclasses == catchpoint.myCatchpoint.IncludeSubclasses
             && myCatchpoint.BreakIfThrownInUserCode == catchpoint.myCatchpoint.BreakIfThrownInUserCode
             && myCatchpoint.BreakIfThrownInExternalCode == catchpoint.myCatchpoint.BreakIfThrownInExternalCode
             && myCatchpoint.BreakIfHandledByUserCode == catchpoint.myCatchpoint.BreakIfHandledByUserCode
             && myCatchpoint.BreakIfHandledByOtherCode == catchpoint.myCatchpoint.BreakIfHandledByOtherCode
             && myCatchpoint.BreakIfUnhandled == catchpoint.myCatchpoint.BreakIfUnhandled
             && myCatchpoint.ExceptionName == catchpoint.myCatchpoint.ExceptionName;
    }
    
    /// <summary>
    /// A catchpoint belongs to no module, so this never matches.
    /// </summary>
    public bool ModuleEquals(ICorDebugModule module) => false;
  }
}
