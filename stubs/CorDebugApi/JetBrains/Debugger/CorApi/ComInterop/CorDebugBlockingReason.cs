// Stand-in for the vendor's ICorDebug wrappers (CorDebugBlockingReason): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public enum CorDebugBlockingReason
  {
    BLOCKING_NONE = 0,
    BLOCKING_MONITOR_CRITICAL_SECTION = 1,
    BLOCKING_MONITOR_EVENT = 2
  }
}
