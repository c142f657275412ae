// Stand-in for the vendor's ICorDebug wrappers (ICorDebugThread): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugThread
  {
    int GetProcess(out ICorDebugProcess process);
    int GetID(out uint id);
    int GetHandle(out IntPtr handle);
    int GetAppDomain(out ICorDebugAppDomain appDomain);
    int SetDebugState(CorDebugThreadState state);
    int GetDebugState(out CorDebugThreadState state);
    int GetUserState(out uint state);
    int GetCurrentException(out ICorDebugValue exceptionObject);
    int ClearCurrentException();
    int CreateStepper(out ICorDebugStepper stepper);
    int GetActiveChain(out ICorDebugChain chain);
    int GetActiveFrame(out ICorDebugFrame frame);
    int CreateEval(out ICorDebugEval eval);
    int GetObject(out ICorDebugValue threadObject);
  }
}
