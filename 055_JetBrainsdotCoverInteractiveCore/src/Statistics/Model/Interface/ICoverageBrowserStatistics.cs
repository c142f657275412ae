/*
 * Usage statistics entry points for coverage tree interactions and report export. Callers pass
 * typed values, and the implementation turns node kinds into strings and durations into
 * milliseconds before logging.
 */
using System;
using JetBrains.dotCover.Shared.CoverageTree;

namespace JetBrains.dotCover.Interactive.Core.Statistics.Model.Interface
{
  public interface ICoverageBrowserStatistics
  {
    void CoverageTreeNodeExpanded(CoverageNodeKind nodeKind);

    void CoverageTreeNodeCollapsed(CoverageNodeKind nodeKind);

    void CoverageTreeNodeClicked(CoverageNodeKind nodeKind, ClickButtonType buttonType);

    void CoverageTreeNodeKeyPressed(CoverageNodeKind nodeKind, KeyType keyType);

    void CoverageTreeNodeExcluded(CoverageNodeKind nodeKind, ExcludeType excludeType, bool excluded);

    void ReportExportingStarted(ReportType reportType);

    void ReportExportingFinished(ReportType reportType, bool created, bool opened, TimeSpan duration);
  }
}
