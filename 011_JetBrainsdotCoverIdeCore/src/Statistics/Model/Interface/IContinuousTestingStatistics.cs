/*
 * Statistics sink for continuous-testing sessions. It receives session enable and disable events,
 * and trigger firings that each carry a suspended flag. It also receives launch start with trigger
 * and mode, build start and finish with state, project counts and duration, and launch finish with
 * status, executed test count and duration. Through its base interface it also creates
 * profiling-session statistics.
 */
using System;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public interface IContinuousTestingStatistics : IProfilingSessionStatisticsProvider
  {
    void SessionEnabled();

    void SessionDisabled();

    // launch trigger events
    void OnBuildTriggerFired(bool suspended);

    void OnSaveTriggerFired(bool suspended);

    void ExplicitTriggerFired(bool suspended);

    void TriggerFired(bool startAnalysis);

    // launch events    
    void LaunchStarted(ContinuousTestingTriggerType trigger, ContinuousTestingLaunchMode mode);

    void BuiltStarted();

    void BuiltFinished(ContinuousTestingBuildRunState buildRunState, int builtProjects, int failedProjects, TimeSpan duration);

    void LaunchFinished(ContinuousTestingLaunchStatus status, int executedTests, TimeSpan duration);
  }
}
