// Stand-in for the vendor's ICorDebug wrappers (COR_DEBUG_IL_TO_NATIVE_MAP): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>How an IL offset maps to a range of native code.</summary>
  public struct COR_DEBUG_IL_TO_NATIVE_MAP
  {
    public uint ilOffset;
    public uint nativeStartOffset;
    public uint nativeEndOffset;
  }
}
