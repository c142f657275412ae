// Stand-in for the vendor's ICorDebug wrappers (ICorDebugProcess2): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugProcess2
  {
    int SetUnmanagedBreakpoint(ulong address, uint bufsize, byte[] buffer, out uint bufLen);
    int ClearUnmanagedBreakpoint(ulong address);
  }
}
