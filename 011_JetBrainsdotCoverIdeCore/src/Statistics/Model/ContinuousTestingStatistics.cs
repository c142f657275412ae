/*
 * Per-solution facade over the continuous-testing and profiling collectors. It stores the solution
 * once and passes it to every collector call, so callers report events without handing over a
 * solution. TimeSpan durations are converted to whole milliseconds before logging, and profiling
 * sessions are created with the profiling collector and the same solution.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.PersistentMap;
using JetBrains.dotCover.Ide.Core.Statistics.Model.Interface;
using JetBrains.dotCover.Workspace;
using JetBrains.ProjectModel;
using JetBrains.UsageStatistics;
using JetBrains.UsageStatistics.FUS;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model
{
  /// <summary>
  /// Registered as a solution component; IRequire declares its dependency on the
  /// IDotCoverUnitTestingZone zone.
  /// </summary>
  [SolutionComponent]
  [ZoneMarker]
  internal class ContinuousTestingStatistics : IContinuousTestingStatistics, IProfilingSessionStatisticsProvider,
    IRequire<IDotCoverUnitTestingZone>
  {
    private readonly ContinuousTestingSessionCollector myCtCollector;
    private readonly ProfilingSessionCollector myProfilingCollector;
    private readonly ISolution mySolution;

    public ContinuousTestingStatistics([NotNull] ContinuousTestingSessionCollector ctCollector,
      [NotNull] ProfilingSessionCollector profilingCollector, [NotNull] ISolution solution)
    {
      myCtCollector = ctCollector;
      myProfilingCollector = profilingCollector;
      mySolution = solution;
    }

    /// <summary>
    /// A new statistics object is created on each call, always with true as its first argument and
    /// with this solution.
    /// </summary>
    public IProfilingSessionStatistics CreateProfilingSession()
    {
      return new ProfilingSessionStatistics(true, myProfilingCollector, mySolution);
    }

    public void SessionEnabled()
    {
      myCtCollector.ContinuousTestingSessionEnabled(mySolution);
    }

    public void SessionDisabled()
    {
      myCtCollector.ContinuousTestingSessionDisabled(mySolution);
    }

    public void OnBuildTriggerFired(bool suspended)
    {
      myCtCollector.ContinuousTestingOnBuildTriggerFired(mySolution, suspended);
    }

    public void OnSaveTriggerFired(bool suspended)
    {
      myCtCollector.ContinuousTestingOnSaveTriggerFired(mySolution, suspended);
    }

    public void ExplicitTriggerFired(bool suspended)
    {
      myCtCollector.ContinuousTestingExplicitTriggerFired(mySolution, suspended);
    }

    public void TriggerFired(bool startAnalysis)
    {
      myCtCollector.ContinuousTestingTriggerFired(mySolution, startAnalysis);
    }

    public void LaunchStarted(ContinuousTestingTriggerType trigger, ContinuousTestingLaunchMode mode)
    {
      myCtCollector.LaunchStarted(mySolution, trigger, mode);
    }

    public void BuiltStarted()
    {
      myCtCollector.BuiltStarted(mySolution);
    }

    public void BuiltFinished(ContinuousTestingBuildRunState buildRunState, int builtProjects, int failedProjects,
      TimeSpan duration)
    {
      // The cast truncates toward zero, so a duration of 1.9 ms is logged as 1.
      myCtCollector.BuiltFinished(mySolution, buildRunState, builtProjects, failedProjects,
        (long)duration.TotalMilliseconds);
    }

    public void LaunchFinished(ContinuousTestingLaunchStatus status, int executedTests, TimeSpan duration)
    {
      // Like BuiltFinished, fractional milliseconds are dropped by the cast to long.
      myCtCollector.LaunchFinished(mySolution, status, executedTests, (long)duration.TotalMilliseconds);
    }
  }
}
