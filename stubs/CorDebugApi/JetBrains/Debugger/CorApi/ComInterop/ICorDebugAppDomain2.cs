// Stand-in for the vendor's ICorDebug wrappers (ICorDebugAppDomain2): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugAppDomain2
  {
    int GetArrayOrPointerType(CorElementType elementType, uint rank, ICorDebugType typeArg, out ICorDebugType type);
  }
}
