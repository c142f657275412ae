// Stand-in for the vendor platform's Windows declarations: the protections of a memory page.
namespace JetBrains.Interop.WinApi.Declarations.Constants
{
  public enum MemoryProtectionConstants : uint
  {
    PAGE_NOACCESS = 0x01,
    PAGE_READONLY = 0x02,
    PAGE_READWRITE = 0x04,
    PAGE_WRITECOPY = 0x08,
    PAGE_EXECUTE = 0x10,
    PAGE_EXECUTE_READ = 0x20,
    PAGE_EXECUTE_READWRITE = 0x40,
    PAGE_EXECUTE_WRITECOPY = 0x80,
    PAGE_WRITECOMBINE = 0x400
  }
}
