// Stand-in for the vendor's ICorDebug wrappers (CorDebugHandleType): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public enum CorDebugHandleType
  {
    HANDLE_STRONG = 1,
    HANDLE_WEAK_TRACK_RESURRECTION = 2,
    HANDLE_PINNED = 3
  }
}
