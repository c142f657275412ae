/*
 * Binds the two statistics collectors to one solution, so callers report coverage events with just
 * a flag and a TimeSpan. Each coverage method forwards to SolutionCoverageCollector with the
 * stored solution. CreateProfilingSession hands the profiling collector and solution to a new
 * ProfilingSessionStatistics object.
 */
using JetBrains.Annotations;
using JetBrains.dotCover.Ide.Core.Statistics.Model.Interface;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model
{
  [SolutionComponent]
  internal class SolutionCoverageStatistics : ISolutionCoverageStatistics, IProfilingSessionStatisticsProvider
  {
    /// <summary>
    /// These three fields are set only in the constructor and never replaced.
    /// </summary>
    private SolutionCoverageCollector myCoverageCollector;
    private ProfilingSessionCollector myProfilingSessionCollector;
    private ISolution mySolution;

    public SolutionCoverageStatistics([NotNull] SolutionCoverageCollector coverageCollector,
                                      [NotNull] ProfilingSessionCollector profilingCollector,
                                      [NotNull] ISolution solution)
    {
      myCoverageCollector = coverageCollector;
      myProfilingSessionCollector = profilingCollector;
      mySolution = solution;
    }

    public IProfilingSessionStatistics CreateProfilingSession()
    {
      // Each call returns a new object, and false is passed as its first argument.
      return new ProfilingSessionStatistics(false, myProfilingSessionCollector, mySolution);
    }

    public void RawSnapshotProcessingStarted(bool isCTSession)
    {
      myCoverageCollector.RawSnapshotProcessingStarted(mySolution, isCTSession);
    } 

    public void RawSnapshotProcessingFinishing(bool isCTSession, bool appliedChanges, System.TimeSpan duration)
    {
      // The cast drops the fraction, so 1234.9 ms is logged as 1234.
      myCoverageCollector.RawSnapshotProcessingFinishing(mySolution, isCTSession, appliedChanges, (long)duration.TotalMilliseconds);
    } 

    public void AssemblyMetadataUpdateStarted(bool isCTSession)
    {
      myCoverageCollector.AssemblyMetadataUpdateStarted(mySolution, isCTSession);
    } 

    public void AssemblyMetadataUpdateFinished(
      bool isCTSession, bool appliedChanges, System.TimeSpan updateTime)
    {
      myCoverageCollector.AssemblyMetadataUpdateFinished(
        mySolution, isCTSession, appliedChanges, (long) updateTime.TotalMilliseconds); 
    } 
  }
}
