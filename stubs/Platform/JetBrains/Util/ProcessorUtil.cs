// Stand-in for the vendor platform's ProcessorUtil: the processor architecture of the machine.
using System.Runtime.InteropServices;
using JetBrains.HabitatDetector;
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

    public static JetArchitecture ProcessArchitecture => RuntimeInformation.ProcessArchitecture switch
    {
      Architecture.X86 => JetArchitecture.X86,
      Architecture.X64 => JetArchitecture.X64,
      Architecture.Arm => JetArchitecture.Arm,
      Architecture.Arm64 => JetArchitecture.Arm64,
      Architecture.LoongArch64 => JetArchitecture.LoongArch64,
      Architecture.Ppc64le => JetArchitecture.Ppc64le,
      Architecture.S390x => JetArchitecture.S390x,
      _ => JetArchitecture.Unknown
    };

    /// <summary>The number of processors that the process may run on.</summary>
    public static uint GetProcessorCountWithAffinityMask() => (uint)System.Environment.ProcessorCount;
  }
}
