/*
 * Passes coverage highlighting and profiling-session events on to usage-statistics logging.
 * HighlightingStatistics is a per-solution component that hands each highlighting mode, along with
 * its solution, to HighlightingStatisticsCollector, which logs one highlighting_added event per
 * call. ProfilingSessionStatistics fixes a session flag and an optional solution when it is
 * constructed, and passes both with every lifecycle report to a ProfilingSessionCollector.
 */
using JetBrains.Annotations;
using JetBrains.dotCover.Ide.Core.Statistics.Model.Interface;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FeaturesStatistics;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model
{
  [SolutionComponent]
  internal class HighlightingStatistics : IHighlightingStatistics
  {
    private HighlightingStatisticsCollector myCollector;
    private ISolution mySolution;
    
    public HighlightingStatistics([NotNull] HighlightingStatisticsCollector collector, [NotNull] ISolution solution)
    {
      myCollector = collector;
      mySolution = solution;
    }
    
    public void HighlightingAdded(HighlightingMode mode)
    {
      myCollector.HighlightingAdded(mySolution, mode);
    }
  }

  /// <summary>
  /// Owns the highlighting event group and its single event, so it holds no per-solution state; the
  /// solution comes in with each call.
  /// </summary>
  [CounterUsagesCollector]
  internal class HighlightingStatisticsCollector : CounterUsagesCollector
  {
    private readonly EventLogGroup myEventLogGroup;
    
    #region events
    
    private readonly EventId1<HighlightingMode> myHighlightingAddedEvent;

    #endregion
    
    public HighlightingStatisticsCollector(
      FeatureUsageLogger featureUsageLogger)
    {
      myEventLogGroup = myEventLogGroup = new EventLogGroup("dotnet.dotcover.highlighting", "Coverage highlighting", 1, featureUsageLogger);

      // The event has one enum field, so each log entry records only which HighlightingMode was
      // added.
      myHighlightingAddedEvent = myEventLogGroup.RegisterEvent("highlighting_added", "Highlighting added to document once",
                                                              EventFields.Enum<HighlightingMode>("highlightin_mode",
                                                              "Highlighting mode"));
    }

    public void HighlightingAdded([NotNull] ISolution solution, HighlightingMode mode)
    {
      // The event is logged against the solution passed in, so events can be attributed per
      // solution even though the collector is shared.
      myHighlightingAddedEvent.Log(solution, mode);
    }
    
    public override EventLogGroup GetGroup()
    {
      return myEventLogGroup;
    }
  }
  
  internal class ProfilingSessionStatistics : IProfilingSessionStatistics
  {
    private bool myIsCTSession;
    private ProfilingSessionCollector myCollector;
    private ISolution mySolution;
  
    /// <summary>
    /// The solution may be null, and it goes unchanged, together with isCTSession, into every
    /// collector call below.
    /// </summary>
    public ProfilingSessionStatistics(bool isCTSession, [NotNull] ProfilingSessionCollector collector, [CanBeNull] ISolution solution = null)
    {
      myIsCTSession = isCTSession;
      myCollector = collector;
      mySolution = solution;
    }
    
    public void ReportProfilerStarted()
    {
      myCollector.ReportProfilerStarted(myIsCTSession, mySolution);
    }

    /// <summary>
    /// Each Report method maps to exactly one collector method; this one maps to ReportCoreAlerted.
    /// </summary>
    public void ReportCoreAlert()
    {
      myCollector.ReportCoreAlerted(myIsCTSession, mySolution);
    }

    public void ReportCoreConnected()
    {
      myCollector.ReportCoreConnected(myIsCTSession, mySolution);
    }

    public void ReportCoreLogDone()
    {
      myCollector.ReportCoreLogDone(myIsCTSession, mySolution);
    }

    public void ReportCoreSnapshotDone()
    {
      myCollector.ReportCoreSnapshotDone(myIsCTSession, mySolution);
    }

    public void ReportProfilerFinished()
    {
      myCollector.ReportProfilerFinished(myIsCTSession, mySolution);
    }
  }
}
