using System.Collections.Generic;
using System.Linq;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.Rider.Model;

namespace JetBrains.dotCover.RiderPlugin.Backend.RdModel
{
  /// <summary>
  /// The coverage plug-in's values as the IDE's coverage model takes them.
  /// </summary>
  public static class TypeConverter
  {
    public static RdDotCoverStatisticsType ToRd(SolutionCoverageStatisticsType type) => new RdDotCoverStatisticsType(type.Id, type.PresentableName);

    public static IEnumerable<RdDotCoverStatisticsType> ToRd(IEnumerable<SolutionCoverageStatisticsType> types) => types.Select(ToRd);
  }
}
