// Stand-in for the vendor's ICorDebug wrappers (ICorDebugThread2): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugThread2
  {
    int GetTaskID(out ulong taskId);
    int GetVolatileOSThreadID(out uint tid);
    int InterceptCurrentException(ICorDebugFrame frame);
  }
}
