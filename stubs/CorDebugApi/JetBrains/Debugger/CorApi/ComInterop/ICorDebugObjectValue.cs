// Stand-in for the vendor's ICorDebug wrappers (ICorDebugObjectValue): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugObjectValue : ICorDebugValue
  {
    int GetClass(out ICorDebugClass @class);
    int GetFieldValue(ICorDebugClass @class, uint fieldDef, out ICorDebugValue value);
  }
}
