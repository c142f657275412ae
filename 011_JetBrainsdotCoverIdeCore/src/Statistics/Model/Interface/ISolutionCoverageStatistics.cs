/*
 * Statistics for solution-coverage processing: start and finish of raw snapshot processing and of
 * assembly metadata updates. Each event carries the isCTSession flag, and each finish also reports
 * whether changes were applied and the duration.
 */
using System;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public interface ISolutionCoverageStatistics : IProfilingSessionStatisticsProvider
  {
    void RawSnapshotProcessingStarted(bool isCTSession);

    void RawSnapshotProcessingFinishing(bool isCTSession, bool appliedChanges, TimeSpan duration);

    void AssemblyMetadataUpdateStarted(bool isCTSession);

    void AssemblyMetadataUpdateFinished(bool isCTSession, bool appliedChanges, TimeSpan updateTime);
  }
}
