// Stand-in for the vendor's ICorDebug wrappers (HResult): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi
{
  /// <summary>The result codes of the debugging API's calls.</summary>
  public enum HResult
  {
    S_OK = 0,
    S_FALSE = 1,
    E_FAIL = unchecked((int)0x80004005),
    E_NOINTERFACE = unchecked((int)0x80004002)
  }
}
