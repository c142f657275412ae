// Stand-in for the vendor's ICorDebug wrappers (ICorDebugThread4): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugThread4
  {
    int GetBlockingObjects(out CorDebugBlockingObject[] blockingObjects);
  }
}
