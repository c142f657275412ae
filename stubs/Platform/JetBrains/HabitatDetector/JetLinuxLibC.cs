// Stand-in for the vendor platform's JetLinuxLibC: the C library that a Linux system runs on.
namespace JetBrains.HabitatDetector
{
  public enum JetLinuxLibC
  {
    Glibc,
    Musl,
    Bionic
  }
}
