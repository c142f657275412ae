// Stand-in for the vendor platform's PlatformType: the platform that tests run on.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public enum PlatformType
  {
    x86,
    x64,
    MSIL,
    Arm,
    Arm64
  }
}
