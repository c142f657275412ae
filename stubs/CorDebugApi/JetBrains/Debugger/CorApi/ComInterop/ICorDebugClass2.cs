// Stand-in for the vendor's ICorDebug wrappers (ICorDebugClass2): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugClass2
  {
    int GetParameterizedType(CorElementType elementType, ICorDebugType[] typeArgs, out ICorDebugType type);
  }
}
