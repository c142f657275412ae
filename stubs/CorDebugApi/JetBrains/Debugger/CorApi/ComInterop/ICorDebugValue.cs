// Stand-in for the vendor's ICorDebug wrappers (ICorDebugValue): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugValue
  {
    int GetType(out CorElementType type);
    int GetSize(out uint size);
    int GetAddress(out ulong address);
  }
}
