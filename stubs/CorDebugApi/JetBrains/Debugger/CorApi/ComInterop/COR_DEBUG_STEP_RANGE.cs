// Stand-in for the vendor's ICorDebug wrappers (COR_DEBUG_STEP_RANGE): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>An IL range [startOffset, endOffset) that a step runs through.</summary>
  public struct COR_DEBUG_STEP_RANGE
  {
    public uint startOffset;
    public uint endOffset;
  }
}
