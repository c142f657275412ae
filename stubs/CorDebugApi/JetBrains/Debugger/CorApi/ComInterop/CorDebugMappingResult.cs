// Stand-in for the vendor's ICorDebug wrappers (CorDebugMappingResult): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public enum CorDebugMappingResult
  {
    MAPPING_PROLOG = 0x1,
    MAPPING_EPILOG = 0x2,
    MAPPING_NO_INFO = 0x4,
    MAPPING_UNMAPPED_ADDRESS = 0x8,
    MAPPING_EXACT = 0x10,
    MAPPING_APPROXIMATE = 0x20
  }
}
