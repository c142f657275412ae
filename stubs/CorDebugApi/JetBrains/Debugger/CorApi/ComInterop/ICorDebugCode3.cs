// Stand-in for the vendor's ICorDebug wrappers (ICorDebugCode3): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugCode3
  {
    int GetReturnValueLiveOffset(uint ilOffset, uint bufferSize, out uint fetched, uint[] offsets);
  }
}
