// Stand-in for the vendor platform's HResults: the result codes of native calls, by name.
namespace JetBrains.Interop.WinApi
{
  public enum HResults : uint
  {
    S_OK = 0,
    E_FAIL = 0x80004005
  }
}
