// Stand-in for the vendor's ICorDebug wrappers (ICorDebugBoxValue): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugBoxValue : ICorDebugValue
  {
    int GetObject(out ICorDebugObjectValue value);
  }
}
