/*
 * Maps a unit testing framework name to a statistics category by prefix. For example, "NUnit 3"
 * maps to NUnit and anything unmatched maps to Other.
 */
using JetBrains.dotCover.Model.Interface.Statistics;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model
{
  public static class UnitTestStatsUtil
  {
    public static StatsUnitTestingFramework ConvertToUnitTestingFramework(string unitTestingFramework)
    {
      if (unitTestingFramework.StartsWith("MSTest"))
        return StatsUnitTestingFramework.MsTest;
      if (unitTestingFramework.StartsWith("NUnit"))
        return StatsUnitTestingFramework.NUnit;
      if (unitTestingFramework.StartsWith("xUnit"))
        return StatsUnitTestingFramework.XUnit;
      return StatsUnitTestingFramework.Other;
    }
  }
}
