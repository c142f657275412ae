// Stand-in for the vendor's ICorDebug wrappers (CorDebugExceptionCallbackType): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public enum CorDebugExceptionCallbackType
  {
    DEBUG_EXCEPTION_FIRST_CHANCE = 1,
    DEBUG_EXCEPTION_USER_FIRST_CHANCE = 2,
    DEBUG_EXCEPTION_CATCH_HANDLER_FOUND = 3,
    DEBUG_EXCEPTION_UNHANDLED = 4
  }
}
