// Stand-in for the vendor platform's HResults: the result codes of native calls, by name.
namespace JetBrains.Interop.WinApi
{
  public enum HResults
  {
    S_OK = 0,
    E_FAIL = unchecked((int)0x80004005),
    CORDBG_E_UNABLE_TO_SET_BREAKPOINT = unchecked((int)0x80131C22),
    CORDBG_E_PROCESS_TERMINATED = unchecked((int)0x80131301),
    CORDBG_E_CODE_NOT_AVAILABLE = unchecked((int)0x80131309),
    CORDBG_E_CLASS_NOT_LOADED = unchecked((int)0x80131303),
    CORDBG_E_STATIC_VAR_NOT_AVAILABLE = unchecked((int)0x8013131A),
    CORDBG_E_ENC_HANGING_FIELD = unchecked((int)0x80131C24)
  }
}
