/*
 * Turns per-statement coverage data into gutter marker decisions. The summary builders fold a list
 * of statements into counts and flags, GetHighlighterId maps a summary to one of the marker id
 * strings, and GetMarkerShape maps that id to a shape. IsFadingNeeded separately decides whether
 * the marker is drawn faded. The id strings are the link between these steps, so a string changed
 * in GetHighlighterId must also change in GetMarkerShape. The methods hold no state and can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Collections.Viewable;
using JetBrains.dotCover.CommonServices.Daemon;
using JetBrains.dotCover.Ide.Core.DocumentsMarkup;
using JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface;
using JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface.UnitTesting;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.Facades;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.TextControl.Markup;
using JetBrains.Util;


namespace JetBrains.dotCover.Ide.Core.Highlighting
{
  public static class HighlightingUtils
  {
    /// <summary>
    /// With shaped markers on, uncovered lines get a left triangle. Without test results, covered
    /// gets a trapezoid and any other id, such as partial covered, gets a right triangle. With test
    /// results, failed tests give a rectangle and every other id gives a trapezoid.
    /// </summary>
    public static RdDotCoverLineMarkerShape GetMarkerShape(bool useShapedMarkers, bool considerUnitTestResults, string highlighterId)
    {
      if (!useShapedMarkers)
      {
        return RdDotCoverLineMarkerShape.Trapezoid;
      }

      if (highlighterId == "dotCover Code Marker (Uncovered)")
      {
        return RdDotCoverLineMarkerShape.LeftTriangle;
      }

      if (!considerUnitTestResults)
      {
        return highlighterId == "dotCover Code Marker (Covered)"
          ? RdDotCoverLineMarkerShape.Trapezoid
          : RdDotCoverLineMarkerShape.RightTriangle;
      }

      return highlighterId == "dotCover Code Marker (Covered by Failed Tests)"
        ? RdDotCoverLineMarkerShape.Rectangle
        : RdDotCoverLineMarkerShape.Trapezoid;
    }

    /// <summary>
    /// The lowest total test count means one untested statement marks the whole group as not fully
    /// tested, and the highest failed and outdated counts let one bad statement mark the group. If
    /// the counts are non-nullable numbers, an empty list makes Min and Max throw.
    /// </summary>
    public static CoverageSummary GetCoverageSummary(IReadOnlyList<StatementCoverageInfo<IUnitTestsCoverageDetails>> statementsCoverageInfo)
    {
      var minTestsCount = statementsCoverageInfo.Min(statement => statement.CoverageDetails.TotalTestsCount);
      var maxFailedTestsCount = statementsCoverageInfo.Max(statement => statement.CoverageDetails.FailedTestsCount);
      var maxOutdatedTestsCount = statementsCoverageInfo.Max(statement => statement.CoverageDetails.OutdatedTestsCount);
      var allRangesAreNormal = statementsCoverageInfo.All(statement => statement.StatementInfo.RangeStatus == StatementRangeStatus.Normal);
      var coverageStatisticsOutdated = statementsCoverageInfo.Any(statement => statement.CoverageDetails.Outdated);
      var coveredStatementsCount = statementsCoverageInfo.Count(statement => statement.CoverageDetails.IsCovered);

      return new CoverageSummary(
        minTestsCount, 
        maxFailedTestsCount, 
        maxOutdatedTestsCount,
        coveredStatementsCount,
        allRangesAreNormal, 
        coverageStatisticsOutdated);
    }

    /// <summary>
    /// Example without test results: three statements with 2, 0 and 5 tests have a covered count
    /// above zero and a minimum of 0, so the id is Partial Covered. With test results, any failed
    /// test on any statement picks the failed id.
    /// </summary>
    public static string GetHighlighterId(CoverageSummary summary, bool considerUnitTestResults)
    {
      if (summary.CoveredStatementsCount == 0)
        return "dotCover Code Marker (Uncovered)";

      if (considerUnitTestResults)
      {
        return summary.MaxFailedTestsCount > 0
          ? "dotCover Code Marker (Covered by Failed Tests)"
          : "dotCover Code Marker (Covered by Successful Tests)";
      }

      return summary.MinTotalTestsCount > 0
        ? "dotCover Code Marker (Covered)"
        : "dotCover Code Marker (Partial Covered)";
    }

    public static string GetHighlighterId(SimpleCoverageSummary summary)
    {
      if (summary.UncoveredStatementsCount == 0)
        return "dotCover Code Marker (Covered)";

      return summary.CoveredStatementsCount == 0
        ? "dotCover Code Marker (Uncovered)"
        : "dotCover Code Marker (Partial Covered)";
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so outdated test counts only matter when test results are
    /// considered, while a non-normal range fades the marker either way.
    /// </summary>
    public static bool IsFadingNeeded(CoverageSummary summary, bool considerUnitTestResults)
    {
      var markerOutdated = summary.CoverageInfoOutdated || considerUnitTestResults && summary.MaxOutdatedTestsCount > 0;

      return !summary.AllRangesAreNormal || markerOutdated;
    }

    /// <summary>
    /// Counts in one pass, so the sequence is enumerated once. An empty input gives zero covered,
    /// zero uncovered and all ranges normal, which the simple GetHighlighterId reads as Covered.
    /// </summary>
    public static SimpleCoverageSummary GetSimpleCoverageSummary(IEnumerable<StatementCoverageInfo<SimpleCoverageDetails>> statementsCoverageInfo)
    {
      var coveredStatementsCount = 0;
      var uncoveredStatementsCount = 0;
      var allRangesAreNormal = true;

      foreach (var info in statementsCoverageInfo)
      {
        if (info.CoverageDetails.IsCovered)
          coveredStatementsCount++;
        else
          uncoveredStatementsCount++;

        if (info.StatementInfo.RangeStatus != StatementRangeStatus.Normal)
          allRangesAreNormal = false;
      }

      return new SimpleCoverageSummary(coveredStatementsCount, uncoveredStatementsCount, allRangesAreNormal);
    }

    /// <summary>
    /// Takes a collection so the covered count can be Count minus the uncovered ones; for example,
    /// 10 statements with 3 uncovered give 7 covered.
    /// </summary>
    public static SimpleCoverageSummary GetSimpleCoverageSummary(IReadOnlyCollection<StatementCoverageInfo> statementsCoverageInfo)
    {
      var allStatementsIsNormal = statementsCoverageInfo.All(info => info.StatementInfo.RangeStatus == StatementRangeStatus.Normal);
      var uncoveredStatementsCount = statementsCoverageInfo.Count(info => !info.CoverageDetails.IsCovered);

      return new SimpleCoverageSummary(statementsCoverageInfo.Count - uncoveredStatementsCount, uncoveredStatementsCount, allStatementsIsNormal);
    }
  }
}
