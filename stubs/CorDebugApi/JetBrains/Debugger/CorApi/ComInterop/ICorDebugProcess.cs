// Stand-in for the vendor's ICorDebug wrappers (ICorDebugProcess): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugProcess
  {
    int GetID(out uint id);
    int GetHandle(out IntPtr handle);
    int Stop(uint timeout);
    int Continue(int isOutOfBand);
    int IsRunning(out bool running);
    int HasQueuedCallbacks(ICorDebugThread thread, out bool queued);
    int EnumerateThreads(out ICorDebugThread[] threads);
    int SetAllThreadsDebugState(CorDebugThreadState state, ICorDebugThread exceptThisThread);
    int GetThread(uint threadId, out ICorDebugThread thread);
    int ReadMemory(ulong address, uint size, byte[] buffer, out uint read);
    int WriteMemory(ulong address, uint size, byte[] buffer, out uint written);
    int ClearCurrentException(int threadId);
    int Terminate(uint exitCode);
    int Detach();
    int SetThreadContext(uint threadId, uint contextSize, byte[] context);
  }
}
