// Stand-in for the vendor's ICorDebug wrappers (CorThreadEventArgs): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop.Eventing
{
  /// <summary>A callback of the debugging API that happened on a thread.</summary>
  public class CorThreadEventArgs : CorEventArgs
  {
    public CorThreadEventArgs(ICorDebugAppDomain appDomain, ICorDebugThread thread) : base(appDomain, thread)
    {
    }
  }
}
