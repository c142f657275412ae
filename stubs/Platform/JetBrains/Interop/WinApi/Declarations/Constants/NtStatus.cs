// Stand-in for the vendor platform's Windows declarations: the status codes of native calls.
namespace JetBrains.Interop.WinApi.Declarations.Constants
{
  public static class NtStatus
  {
    public const long STATUS_SUCCESS = 0;
  }
}
