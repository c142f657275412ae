// Stand-in for the vendor's ICorDebug wrappers (ICorDebugHeapValue3): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugHeapValue3
  {
    int GetThreadOwningMonitorLock(out ICorDebugThread thread, out uint acquisitionCount);
  }
}
