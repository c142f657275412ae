// Stand-in for the vendor's ICorDebug wrappers (ICorDebugILFrame2): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugILFrame2
  {
    /// <summary>The frame's generic arguments: those of the method's class, then those of the method.</summary>
    int EnumerateTypeParameters(out ICorDebugType[] types);
  }
}
