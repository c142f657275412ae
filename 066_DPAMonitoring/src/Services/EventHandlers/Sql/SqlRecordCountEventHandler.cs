/*
 * Pairs each database command's start with the disposal of its reader, matched by command id, and
 * groups the record counts by call site and command text. The first reader of a group creates its
 * statistics property and hands it to SqlRecordCountIssuesHandler. Later readers only update that
 * property, and the handler's subscription turns each update into a new metric and end on the
 * shown issue. The command's start must be seen before its reader is disposed, or the count is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Sql;
using DPA.Core.Model;
using DPA.Core.Processing.Impl.CodebaseFilterService;
using DPA.Core.Session;
using DPA.Core.Settings;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using DPA.Monitoring.Services.Issues;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;

namespace DPA.Monitoring.Services.EventHandlers.Sql
{
  /// <summary>
  /// Counts the records that database commands read, per call site and command text: each
  /// reader's count is paired with its command's start by command id, and the largest count of a
  /// group is its metric.
  /// </summary>
  [UsedImplicitly]
  public class SqlRecordCountEventHandler
  {
    private readonly ClrSessionTickCalculator mySessionTickCalculator;
    private readonly SqlRecordCountIssuesHandler myIssuesHandler;
    /// <summary>
    /// An entry is removed only when a reader of that command is disposed; a later start with the
    /// same id overwrites the earlier one.
    /// </summary>
    private readonly Dictionary<Guid, EventWithTimestamp<EventWithCallstack<CommandExecuting>>> myExecutingCommandsMap = new();
    /// <summary>
    /// One property per call site and command text; its presence marks that the issue was already
    /// handed to the handler.
    /// </summary>
    private readonly Dictionary<IssueKey, ViewableProperty<IssueStatistics>> myIssuesMap = new();

    public SqlRecordCountEventHandler(Lifetime lifetime, IDataEventsProvider dataEventsProvider,
      ClrSessionTickCalculator sessionTickCalculator, SqlRecordCountIssuesHandler issuesHandler)
    {
      mySessionTickCalculator = sessionTickCalculator;
      myIssuesHandler = issuesHandler;
      dataEventsProvider.OnCommandExecuting.AdviseWithTimestamp(lifetime, executing => myExecutingCommandsMap[executing.Event.Event.CommandId] = executing);
      dataEventsProvider.OnCommandDataReaderDisposing.AdviseWithTimestamp(lifetime, OnReaderDisposing);
    }

    private void OnReaderDisposing(EventWithTimestamp<CommandDataReaderDisposing> disposing)
    {
      // A reader whose command start was not seen cannot be put on a call site.
      if (!myExecutingCommandsMap.Remove(disposing.Event.CommandId, out var executing))
        return;

      var key = new IssueKey(executing.Event.CallTreeIndex, executing.Event.Event.CommandText);
      // The time is that of the command's start, not of the reader's disposal, so an issue's start
      // and end are both command start times.
      var time = mySessionTickCalculator.ToDateTime(executing.Timestamp);
      if (myIssuesMap.TryGetValue(key, out var property))
      {
        property.Value = property.Value.Update(time, disposing.Event.RecordsCount);
        return;
      }

      // The first execution opens the range and ends it at the same time, with one execution and
      // its own count as the maximum.
      property = new ViewableProperty<IssueStatistics>(new IssueStatistics(time, time, disposing.Event.RecordsCount, 1));
      myIssuesMap[key] = property;
      // The returned task is not awaited here. The property is stored before the call, so later
      // readers with the same key update it instead of creating a second issue.
      myIssuesHandler.ProcessIssue(key, property).NoAwait();
    }

    public readonly record struct IssueKey(int CallTreeIndex, string CommandText) : ISqlIssueKey;

    public record struct IssueStatistics(DateTime Start, DateTime End, long MaxRecordCount, int ExecutionsCount) : ISqlIssueData<long>
    {
      /// <summary>
      /// For example, statistics with a maximum of 50 over 2 executions, updated with 80 records,
      /// become a maximum of 80 over 3 executions, with End moved to the new time.
      /// </summary>
      public IssueStatistics Update(DateTime end, long recordCount) =>
        this with { End = end, MaxRecordCount = Math.Max(MaxRecordCount, recordCount), ExecutionsCount = ExecutionsCount + 1 };

      /// <summary>The metric compared against the threshold is the largest number of records one execution read.</summary>
      public long Metric => MaxRecordCount;
    }
  }

  /// <summary>Shows a record-count issue and keeps its metric and end in step with the statistics.</summary>
  public class SqlRecordCountIssuesHandler : SqlIssuesHandler<SqlRecordCountEventHandler.IssueKey, SqlRecordCountEventHandler.IssueStatistics, long>
  {
    private readonly IMonitoringSessionStatistics mySessionStatistics;
    private readonly long myInitialThreshold;

    public SqlRecordCountIssuesHandler(IMonitoringSessionDataContainer sessionDataContainer, ISuppressService suppressService,
      Core.Session.Metadata.ICallTree callTree, Core.Session.Metadata.ISessionMetadata sessionMetadata, IAsyncResolver asyncResolver,
      IMonitoringSharedSettings settings, ILicenseService licenseService, Core.ControllerScope.IProcessorFacade.SessionStartingArgs sessionStartingArgs,
      ICodebaseAccessService codebaseAccessService, IMonitoringSessionStatistics sessionStatistics, Lifetime lifetime)
      : base(sessionDataContainer, suppressService, callTree, sessionMetadata, asyncResolver, settings.FilterState,
        settings.SqlRecordCountInspectionThreshold, licenseService.IsLicensed, sessionStartingArgs, codebaseAccessService, IssueType.SqlRecordCount, lifetime)
    {
      mySessionStatistics = sessionStatistics;
      // The threshold is captured at construction, so the details text compares against this value
      // even if the setting changes later.
      myInitialThreshold = settings.SqlRecordCountInspectionThreshold.Value;
    }

    protected override SuppressState<long> GetSuppressState(SqlRecordCountEventHandler.IssueKey issueKey, string messageId) =>
      SuppressionUtils.GetSqlCountSuppressState(issueKey.CommandText, SuppressionUtils.ParseParameters(messageId));

    protected override IIssue CreatePresentationIssue(SqlRecordCountEventHandler.IssueKey key,
      IReadonlyProperty<SqlRecordCountEventHandler.IssueStatistics> issueStatisticsProperty, Method method, StackTrace stacktrace)
    {
      // The counter metric starts at the current maximum. The details are built only when the
      // factory is called, and they read the statistics as they are at that time.
      var payload = new IssuePayload(MonitoringDataKind.SqlRecordCount, canBeAggregated: true, resolvedSource: key.CommandText,
        stackTrace: stacktrace, counterMetric: issueStatisticsProperty.Value.MaxRecordCount, methodDetails: method,
        ideDetailsFactory: () => new OpenDetailsArgs(
          (method.AsyncDeclarationMethod ?? method).NameParts.Name,
          IssueType.SqlRecordCount.PresentFullName(),
          IssueType.SqlRecordCount.PresentDescription(),
          IssueType.SqlRecordCount.ToMonitoringDataKind().HelpKeyword().ToString(),
          $"{UnitPresenter.Records(issueStatisticsProperty.Value.MaxRecordCount)} > {UnitPresenter.Records(myInitialThreshold)}",
          new List<IssueInfoHiglighting>(),
          (method.AsyncDeclarationMethod ?? method).NameParts.Fqn,
          string.Empty,
          key.CommandText,
          new StringBuilder().AppendIssueStackFrames(stacktrace.StackFrames.WhereNotNull(), null, false, true).ToString(),
          new IssueStatisticsArgs(mySessionStatistics.Id.ActivityId, (int)MonitoringDataKind.SqlRecordCount)));

      var presentationIssue = mySessionDataContainer.StartExpandableIssue(MonitoringDataKind.SqlRecordCount, issueStatisticsProperty.Value.Start, payload);
      // Each later statistics value sets the shown issue's metric and moves its end, until
      // myLifetime ends.
      issueStatisticsProperty.Advise(myLifetime, statistics =>
      {
        presentationIssue.Payload?.WithCounterMetric(statistics.MaxRecordCount);
        mySessionDataContainer.MoveExpandableIssueEnd(presentationIssue, statistics.End);
      });
      return presentationIssue;
    }
  }
}
