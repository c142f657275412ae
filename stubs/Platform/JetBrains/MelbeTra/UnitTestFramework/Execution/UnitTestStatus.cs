// Stand-in for the vendor platform's UnitTestStatus: the statuses of a test's result, as flags (a group holds those of its tests), in rising order of weight.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  [System.Flags]
  public enum UnitTestStatus
  {
    None = 0,
    Unknown = 1,
    Inconclusive = 2,
    Ignored = 4,
    Success = 8,
    Failed = 16,
    Aborted = 32,
    Pending = 64,
    Running = 128
  }
}
