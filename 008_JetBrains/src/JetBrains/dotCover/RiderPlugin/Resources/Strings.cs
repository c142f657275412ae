namespace JetBrains.dotCover.RiderPlugin.Resources
{
  /// <summary>
  /// The texts of the coverage plug-in of the IDE's backend, each its own name.
  /// </summary>
  public static class Strings
  {
    public static string CoverageAnalysis => nameof(CoverageAnalysis);
    public static string UnitTestCoverage => nameof(UnitTestCoverage);
    public static string UnitTestCoverageNotification => nameof(UnitTestCoverageNotification);
  }
}
