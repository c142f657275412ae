// Stand-in for the vendor platform's texts of the unit-test runner.

namespace JetBrains.MelbeTra.UnitTestFramework.Resources
{
  public static class Strings
  {
    public static string Failed_Text => "failed";
    public static string Passed_Text => "passed";
  }
}
