// Stand-in for the vendor's ICorDebug wrappers (ICorDebugChain): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugChain
  {
    int GetThread(out ICorDebugThread thread);
    int GetReason(out CorDebugChainReason reason);
    int IsManaged(out bool managed);
    int EnumerateFrames(out ICorDebugFrame[] frames);
    int GetCaller(out ICorDebugChain chain);
    int GetCallee(out ICorDebugChain chain);
  }
}
