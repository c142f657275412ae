// Stand-in for the vendor's ICorDebug wrappers (ICorDebugReferenceValue): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugReferenceValue : ICorDebugValue
  {
    int IsNull(out bool isNull);
    int GetValue(out ulong value);
    int Dereference(out ICorDebugValue value);
  }
}
