// Stand-in for the vendor's ICorDebug wrappers (ICorDebugArrayValue): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugArrayValue : ICorDebugValue
  {
    int GetCount(out uint count);
    int GetElementAtPosition(uint position, out ICorDebugValue value);
  }
}
