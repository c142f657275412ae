// Stand-in for the vendor platform's UnitTestResultHelper: whether a result is that of a test to
// run again (its code changed since) or of a failed one.
namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public static class UnitTestResultHelper
  {
    public static bool IsDirtyTest(UnitTestResult result) => result.Outdated;

    public static bool IsFailedTest(UnitTestResult result) => result.Status.Has(UnitTestStatus.Failed | UnitTestStatus.Aborted);
  }
}
