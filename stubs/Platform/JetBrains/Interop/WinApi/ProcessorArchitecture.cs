// Stand-in for the vendor platform's ProcessorArchitecture: the processor architectures with the
// values that Windows gives them.
namespace JetBrains.Interop.WinApi
{
  public enum ProcessorArchitecture : ushort
  {
    INTEL = 0,
    ARM = 5,
    AMD64 = 9,
    ARM64 = 12,
    UNKNOWN = 0xFFFF
  }
}
