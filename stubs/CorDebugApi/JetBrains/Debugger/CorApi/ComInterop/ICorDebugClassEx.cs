// Stand-in for the vendor's ICorDebug wrappers (ICorDebugClassEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Plain accessors of classes over the interfaces' methods.</summary>
  public static class ICorDebugClassEx
  {
    public static ICorDebugModule GetModule(this ICorDebugClass @class) => ResultEx.Get(@class.GetModule(out var module), module, "GetModule");
  }
}
