// Stand-in for the vendor's ICorDebug wrappers (CorDebugThreadState): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public enum CorDebugThreadState
  {
    THREAD_RUN = 0,
    THREAD_SUSPEND = 1
  }
}
