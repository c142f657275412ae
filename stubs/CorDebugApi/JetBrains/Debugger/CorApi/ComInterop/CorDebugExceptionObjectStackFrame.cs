// Stand-in for the vendor's ICorDebug wrappers (CorDebugExceptionObjectStackFrame): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>A frame of the call stack an exception object recorded when it was thrown.</summary>
  public struct CorDebugExceptionObjectStackFrame
  {
    public ICorDebugModule pModule;
    public ulong ip;
    public uint methodDef;
    public int isLastForeignExceptionFrame;
  }
}
