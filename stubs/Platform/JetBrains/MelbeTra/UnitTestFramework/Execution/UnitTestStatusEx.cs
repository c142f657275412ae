// Stand-in for the vendor platform's helpers of test statuses.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public static class UnitTestStatusEx
  {
    public static bool Has(this UnitTestStatus status, UnitTestStatus flags) => (status & flags) != 0;

    /// <summary>The weightiest status of the flags (None for none).</summary>
    public static UnitTestStatus ToHighestStatus(this UnitTestStatus status)
    {
      var highest = UnitTestStatus.None;
      for (var flag = UnitTestStatus.Unknown; flag <= UnitTestStatus.Running; flag = (UnitTestStatus)((int)flag << 1))
        if (status.Has(flag)) highest = flag;
      return highest;
    }

    /// <summary>The status a finished test is counted under: the weightiest but pending and running.</summary>
    public static UnitTestStatus GetResultStatus(this UnitTestStatus status) =>
      (status & ~(UnitTestStatus.Pending | UnitTestStatus.Running)).ToHighestStatus();
  }
}
