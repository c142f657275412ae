// Stand-in for the vendor's ICorDebug wrappers (CorEventArgs): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop.Eventing
{
  /// <summary>A callback of the debugging API: the domain and thread it happened on, and whether the debuggee goes on after it.</summary>
  public class CorEventArgs : EventArgs
  {
    public CorEventArgs(ICorDebugAppDomain appDomain, ICorDebugThread thread)
    {
      AppDomain = appDomain;
      Thread = thread;
    }

    public ICorDebugAppDomain AppDomain { get; }

    public ICorDebugThread Thread { get; }

    /// <summary>Whether the debuggee is continued once the callback is handled.</summary>
    public bool Continue { get; set; } = true;
  }
}
