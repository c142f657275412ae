// Stand-in for the vendor's ICorDebug wrappers (CorFunctionRemapCompleteEventArgs): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop.Eventing
{
  /// <summary>A frame was moved to the new version of its function after an edit (edit and continue).</summary>
  public class CorFunctionRemapCompleteEventArgs : CorThreadEventArgs
  {
    public CorFunctionRemapCompleteEventArgs(ICorDebugAppDomain appDomain, ICorDebugThread thread, ICorDebugFunction function) : base(appDomain, thread)
    {
      Function = function;
    }

    public ICorDebugFunction Function { get; }
  }
}
