// Stand-in for the vendor platform's PlatformVersion: the .NET Framework version that tests run on.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public enum PlatformVersion
  {
    Net10,
    Net35,
    Net40,
    Net45,
    Net46,
    Net462,
    Net47
  }
}
