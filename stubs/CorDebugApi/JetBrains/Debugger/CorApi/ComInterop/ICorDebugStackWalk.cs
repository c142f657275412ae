// Stand-in for the vendor's ICorDebug wrappers (ICorDebugStackWalk): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugStackWalk
  {
    int GetContext(uint contextFlags, uint contextBufSize, out uint contextSize, byte[] contextBuf);
    int Next();
    int GetFrame(out ICorDebugFrame frame);
  }
}
