// Stand-in for the vendor platform's ProcessorUtil: the processor architecture of the machine.
using System.Runtime.InteropServices;
using JetBrains.Interop.WinApi;

namespace JetBrains.Util
{
  public static class ProcessorUtil
  {
    public static ProcessorArchitecture NativeArchitecture => RuntimeInformation.OSArchitecture switch
    {
      Architecture.X64 => ProcessorArchitecture.AMD64,
      Architecture.Arm64 => ProcessorArchitecture.ARM64,
      Architecture.X86 => ProcessorArchitecture.INTEL,
      Architecture.Arm => ProcessorArchitecture.ARM,
      _ => ProcessorArchitecture.UNKNOWN
    };
  }
}
