// Stand-in for the vendor's ICorDebug wrappers (CorDebugInternalFrameType): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public enum CorDebugInternalFrameType
  {
    STUBFRAME_NONE = 0,
    STUBFRAME_M2U = 1,
    STUBFRAME_U2M = 2,
    STUBFRAME_APPDOMAIN_TRANSITION = 3,
    STUBFRAME_LIGHTWEIGHT_FUNCTION = 4,
    STUBFRAME_FUNC_EVAL = 5,
    STUBFRAME_INTERNALCALL = 6,
    STUBFRAME_CLASS_INIT = 7,
    STUBFRAME_EXCEPTION = 8,
    STUBFRAME_SECURITY = 9,
    STUBFRAME_JIT_COMPILATION = 10
  }
}
