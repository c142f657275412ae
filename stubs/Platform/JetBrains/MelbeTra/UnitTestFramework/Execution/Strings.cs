// Stand-in for the vendor platform's texts of the unit-test runner's results (in the namespace of
// the runs, as the resources' namespace holds the icons only).

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public static class Strings
  {
    public static string Failed_Text => "failed";
    public static string Passed_Text => "passed";
  }
}
