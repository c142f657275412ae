// Stand-in for the vendor platform's ProcessorUtil: the architecture the process runs as.
using System.Runtime.InteropServices;

namespace JetBrains.HabitatDetector
{
  public static class ProcessorUtil
  {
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
  }
}
