// Stand-in for the vendor's ICorDebug wrappers (CorDebugBlockingObject): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public struct CorDebugBlockingObject
  {
    public ICorDebugValue BlockingObject;
    public uint Timeout;
    public CorDebugBlockingReason BlockingReason;
  }
}
