// Stand-in for the vendor platform's JetArchitecture: a processor architecture.
namespace JetBrains.HabitatDetector
{
  public enum JetArchitecture
  {
    Unknown,
    X86,
    X64,
    Arm,
    Arm64,
    LoongArch64,
    Ppc64le,
    S390x
  }
}
