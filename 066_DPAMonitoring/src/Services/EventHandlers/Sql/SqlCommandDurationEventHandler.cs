/*
 * Measures how long each SQL command runs and groups the timings into issues. Command-start events
 * are kept in a map by command id until the matching completion event arrives. The elapsed ticks
 * between the two, minus ticks spent in debugger breaks, become the execution time. Timings are
 * grouped by call-tree index and command text. The first timing for a group creates an observable
 * statistics property and passes it to the issues handler; later timings replace that property's
 * value, so anything advised on it sees the new totals.
 */
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Sql;
using DPA.Core.Model;
using DPA.Core.Model.Session;
using DPA.Core.Settings;
using DPA.Monitoring.Services.Issues;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DPA.Monitoring.Services.EventHandlers.Sql
{
  [UsedImplicitly]
  public class SqlCommandDurationEventHandler
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<SqlCommandDurationEventHandler>();

    private readonly ClrSessionTickCalculator mySessionTickCalculator;
    private readonly Core.Session.Metadata.ICallTree myCallTree;
    private readonly Core.Session.Metadata.ISessionMethods mySessionMethods;
    private readonly IDebuggerHandler myDebuggerHandler;
    /// <summary>
    /// Read once at construction, so later changes to the setting do not change which executions
    /// this class counts as over the threshold.
    /// </summary>
    private readonly TimeSpan myThreshold;

    /// <summary>
    /// Holds one entry per distinct call-tree index and command text. This class only adds entries,
    /// so each key reaches the issues handler at most once.
    /// </summary>
    private readonly Dictionary<IssueKey, ViewableProperty<IssueStatistics>> myIssuesMap = new Dictionary<IssueKey, ViewableProperty<IssueStatistics>>();
    /// <summary>
    /// Holds pending executions by command id from their start event until the completion event
    /// removes them. A second start with the same id overwrites the first.
    /// </summary>
    private readonly Dictionary<Guid, EventWithTimestamp<EventWithCallstack<CommandExecuting>>> myExecutingCommandsMap = new Dictionary<Guid, EventWithTimestamp<EventWithCallstack<CommandExecuting>>>();
    private readonly SqlCommandDurationIssuesHandler myIssuesHandler;

    public SqlCommandDurationEventHandler(
      Lifetime lifetime,
      Core.Session.IDataEventsProvider dataEventsProvider,
      IMonitoringSharedSettings settings,
      ClrSessionTickCalculator sessionTickCalculator,
      Core.Session.Metadata.ICallTree callTree,
      Core.Session.Metadata.ISessionMethods sessionMethods,
      IDebuggerHandler debuggerHandler,
      SqlCommandDurationIssuesHandler issuesHandler)
    {
      mySessionTickCalculator = sessionTickCalculator;
      myCallTree = callTree;
      mySessionMethods = sessionMethods;
      myDebuggerHandler = debuggerHandler;
      myIssuesHandler = issuesHandler;
      myThreshold = settings.SqlCommandDurationInspectionThreshold.Value;

      dataEventsProvider.OnCommandExecuting.AdviseWithTimestamp(lifetime, OnCommandExecuting);
      myDebuggerHandler.WithDelayedEvent(dataEventsProvider.OnCommandExecuted, lifetime, OnCommandExecuted);
    }

    private void OnCommandExecuting([NotNull] EventWithTimestamp<EventWithCallstack<CommandExecuting>> commandExecuting)
    {
      ourLogger.Trace($"CommandExecuting {commandExecuting.Timestamp} {commandExecuting.Event.Event.CommandId} {commandExecuting.Event.CallTreeIndex}");
      myExecutingCommandsMap[commandExecuting.Event.Event.CommandId] = commandExecuting;
    }

    private void OnCommandExecuted([NotNull] EventWithTimestamp<CommandExecuted> executed)
    {
      ourLogger.Trace($"CommandExecuted {executed.Timestamp} {executed.Event.CommandId}");

      // A completion with no recorded start for its command id is only logged and dropped, so it
      // contributes no timing.
      if (!myExecutingCommandsMap.Remove(executed.Event.CommandId, out var commandExecuting))
      {
        ourLogger.Trace($"no execution for {executed.Event.CommandId}");
        return;
      }

      // Time stopped in the debugger is subtracted so paused time is not counted: a start at tick
      // 1000, an end at tick 5000 and 3000 break ticks leave 1000 ticks to convert.
      var breakTime = myDebuggerHandler.InBreakTime(commandExecuting.Timestamp, executed.Timestamp);
      var executionTime = mySessionTickCalculator.ToTimeSpan(executed.Timestamp - commandExecuting.Timestamp - breakTime);
      var key = new IssueKey(commandExecuting.Event.CallTreeIndex, commandExecuting.Event.Event.CommandText);

      if (myIssuesMap.TryGetValue(key, out var issueStatisticsProperty))
      {
        // End becomes this execution's start time plus its duration. The threshold test is strict,
        // so a duration exactly equal to the threshold is not counted as over it.
        issueStatisticsProperty.Value = issueStatisticsProperty.Value.Update(mySessionTickCalculator.ToDateTime(commandExecuting.Timestamp) + executionTime, executionTime, executionTime > myThreshold);
        return;
      }

      issueStatisticsProperty = new ViewableProperty<IssueStatistics>(IssueStatistics.Create(mySessionTickCalculator.ToDateTime(commandExecuting.Timestamp), executionTime, executionTime > myThreshold));
      myIssuesMap[key] = issueStatisticsProperty;

      // The stack is resolved to method names here only for the trace log, once per new key.
      ourLogger.Trace($"New issue: {key.CallTreeIndex} \n {string.Join("\n", myCallTree.ResolveStackTrace(commandExecuting.Event.CallTreeIndex).StackFrames.Select(GetFrameFqn))}");
      // Issue processing is started without awaiting, so this event callback returns before the
      // issue is presented.
      myIssuesHandler.ProcessIssue(key, issueStatisticsProperty).NoAwait();
    }

    private string GetFrameFqn(RuntimeStackFrame frame)
    {
      return mySessionMethods.GetMetadataMethod(frame.ManagedMethodIndex).MethodNameParts.Fqn;
    }

    public readonly record struct IssueKey(int CallTreeIndex, string CommandText) : ISqlIssueKey;

    /// <summary>
    /// Update returns a changed copy rather than altering the stored value, which is why the caller
    /// assigns the result back into the property to publish it.
    /// </summary>
    public record struct IssueStatistics(DateTime Start, DateTime End, TimeSpan MaxDuration, TimeSpan TotalDuration, int TotalCount, int CountOverThreshold) : ISqlIssueData<TimeSpan>
    {
      public static IssueStatistics Create(DateTime start, TimeSpan duration, bool overThreshold)
      {
        return new IssueStatistics(start, start + duration, duration, duration, 1, overThreshold ? 1 : 0);
      }

      public IssueStatistics Update(DateTime end, TimeSpan duration, bool overThreshold)
      {
        // Example: Max 200 ms, Total 500 ms and Count 2, updated with 300 ms over the threshold,
        // give Max 300 ms, Total 800 ms, Count 3 and one more over-threshold count.
        return this with
        {
          End = end,
          MaxDuration = MaxDuration > duration ? MaxDuration : duration,
          TotalDuration = TotalDuration + duration,
          TotalCount = TotalCount + 1,
          CountOverThreshold = CountOverThreshold + (overThreshold ? 1 : 0),
        };
      }

      /// <summary>
      /// Max duration is the value exposed as this issue's metric.
      /// </summary>
      public TimeSpan Metric => MaxDuration;
    }
  }
}
