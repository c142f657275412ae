// Stand-in for the vendor's ICorDebug wrappers (CorDebugChainReason): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public enum CorDebugChainReason
  {
    CHAIN_NONE = 0,
    CHAIN_CLASS_INIT = 0x1,
    CHAIN_EXCEPTION_FILTER = 0x2,
    CHAIN_SECURITY = 0x4,
    CHAIN_CONTEXT_POLICY = 0x8,
    CHAIN_INTERCEPTION = 0x10,
    CHAIN_PROCESS_START = 0x20,
    CHAIN_THREAD_START = 0x40,
    CHAIN_ENTER_MANAGED = 0x80,
    CHAIN_ENTER_UNMANAGED = 0x100,
    CHAIN_DEBUGGER_EVAL = 0x200,
    CHAIN_CONTEXT_SWITCH = 0x400,
    CHAIN_FUNC_EVAL = 0x800
  }
}
