// Stand-in for the vendor's ICorDebug wrappers (ICorDebugCode): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using JetBrains.Debugger.CorApi;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugCode
  {
    int IsIL(out bool isIL);
    int GetFunction(out ICorDebugFunction function);
    int GetAddress(out ulong start);
    int GetSize(out uint size);
    int GetCode(uint startOffset, uint endOffset, uint bufferSize, byte[] buffer, out uint fetched);
    HResult CreateBreakpoint(uint offset, out ICorDebugFunctionBreakpoint breakpoint);
    int GetILToNativeMapping(out COR_DEBUG_IL_TO_NATIVE_MAP[] map);
  }
}
