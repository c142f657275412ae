// Stand-in for the vendor platform's Win32ErrorCodes: the Windows error codes its callers compare.
namespace JetBrains.Interop.WinApi
{
  public static class Win32ErrorCodes
  {
    public const uint ERROR_SUCCESS = 0;
    public const uint ERROR_FILE_NOT_FOUND = 2;
    public const uint ERROR_INSUFFICIENT_BUFFER = 122;
    public const uint ERROR_MORE_DATA = 234;
  }
}
