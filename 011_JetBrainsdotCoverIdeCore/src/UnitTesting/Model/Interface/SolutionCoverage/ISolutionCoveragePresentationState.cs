/*
 * Holds the statistics type currently used to present solution coverage.
 */
using JetBrains.DataFlow;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  public interface ISolutionCoveragePresentationState
  {
    IProperty<SolutionCoverageStatisticsType> StatisticsType { get; }
  }
}
