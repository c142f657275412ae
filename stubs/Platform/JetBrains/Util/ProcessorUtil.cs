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

    public static JetBrains.HabitatDetector.JetArchitecture ProcessArchitecture => RuntimeInformation.ProcessArchitecture switch
    {
      Architecture.X86 => JetBrains.HabitatDetector.JetArchitecture.X86,
      Architecture.X64 => JetBrains.HabitatDetector.JetArchitecture.X64,
      Architecture.Arm => JetBrains.HabitatDetector.JetArchitecture.Arm,
      Architecture.Arm64 => JetBrains.HabitatDetector.JetArchitecture.Arm64,
      _ => JetBrains.HabitatDetector.JetArchitecture.Unknown
    };
  }
}
