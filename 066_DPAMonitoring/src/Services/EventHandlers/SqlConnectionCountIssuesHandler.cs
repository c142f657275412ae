/*
 * Turns the per-key connection statistics into issues shown in the monitoring session. The
 * constructor hands the base SqlIssuesHandler the session services, the filter state, the
 * connection count threshold setting and the license flag. The overrides supply the parts specific
 * to this issue kind. Suppression depends on the key's connection string and the parameters parsed
 * from a message id. The visible issue starts at the statistics' start time and then follows the
 * observable statistics: each change updates its peak count and moves its end.
 */
using System.Collections.Generic;
using System.Text;
using DPA.Core.Actions;
using DPA.Core.Model;
using DPA.Core.Processing.Impl.CodebaseFilterService;
using DPA.Core.Resources;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using DPA.Monitoring.Services.EventHandlers.Sql;
using DPA.Monitoring.Services.Issues;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace DPA.Monitoring.Services.EventHandlers
{
  public class SqlConnectionCountIssuesHandler : SqlIssuesHandler<
    SqlConnectionCountEventHandler.IssueKey, 
    SqlConnectionCountEventHandler.IssueStatistics,
    long>
  {
    private IMonitoringSessionStatistics myMonitoringSessionStatistics;
    private readonly long myInitialThreshold;

        public SqlConnectionCountIssuesHandler(IMonitoringSessionDataContainer sessionDataContainer, ISuppressService suppressService,
            global::DPA.Core.Session.Metadata.ICallTree callTree, global::DPA.Core.Session.Metadata.ISessionMetadata sessionMetadata,
            IAsyncResolver asyncResolver, global::DPA.Core.Settings.IMonitoringSharedSettings settings, ILicenseService licenseService,
            global::DPA.Core.ControllerScope.IProcessorFacade.SessionStartingArgs sessionStartingArgs,
            ICodebaseAccessService codebaseAccessService, IMonitoringSessionStatistics sessionStatistics, JetBrains.Lifetimes.Lifetime lifetime)
            : base(sessionDataContainer, suppressService, callTree, sessionMetadata, asyncResolver, settings.FilterState,
                settings.SqlConnectionCountInspectionThreshold, licenseService.IsLicensed, sessionStartingArgs, codebaseAccessService, IssueType.SqlConnectionCount, lifetime)
        {
            myMonitoringSessionStatistics = sessionStatistics;
            // The threshold is read once here, so the details text shows the value in force when
            // the handler was built, even if the setting changes later.
            myInitialThreshold = settings.SqlConnectionCountInspectionThreshold.Value;
        }

    protected override SuppressState<long> GetSuppressState(
      SqlConnectionCountEventHandler.IssueKey issueKey, string messageId) =>
          SuppressionUtils.GetSqlConnectionCountSuppressState(
            issueKey.ConnectionString,
            SuppressionUtils.ParseParameters(messageId));
    

    protected override IIssue CreatePresentationIssue(
      SqlConnectionCountEventHandler.IssueKey key, 
      IReadonlyProperty<SqlConnectionCountEventHandler.IssueStatistics> issueStatisticsProperty,
      Method method,
      StackTrace stacktrace)
    {
      // The counter metric starts at the peak known now; the subscription below keeps it current.
      var payload = new IssuePayload(
        kind: MonitoringDataKind.SqlConnectionCount,
        true,
        configurationText: key.ConnectionString,
        counterMetric: issueStatisticsProperty.Value.MaxConnectionCount,
        ideDetailsFactory: () =>
        {
          var stackFrames = new StringBuilder()
            .AppendIssueStackFrames(stacktrace.StackFrames.WhereNotNull(), null, false, true)
            .ToString();
          var detailsInfo = GetDetailsInfo(issueStatisticsProperty.Value);
          return new OpenDetailsArgs(
            (method.AsyncDeclarationMethod ?? method).NameParts.Name,
            IssueType.SqlConnectionCount.PresentFullName(),
            IssueType.SqlConnectionCount.PresentDescription(),
            IssueType.SqlConnectionCount.ToMonitoringDataKind().HelpKeyword().ToString(),
            detailsInfo.CustomInfo,
            detailsInfo.Highlightings,
            tabId: (method.AsyncDeclarationMethod ?? method).NameParts.Fqn,
            key.ConnectionString,
            string.Empty,
            stackFrames, 
            new IssueStatisticsArgs(myMonitoringSessionStatistics.Id.ActivityId, 2048));
        },
        methodDetails: method,
        stackTrace: stacktrace);
        
      // The issue opens at the time of the key's first recorded connection.
      var presentationIssue = mySessionDataContainer.StartExpandableIssue(
        MonitoringDataKind.SqlConnectionCount,
        issueStatisticsProperty.Value.Start,
        payload);

      // Every new statistics value refreshes the shown peak and moves the issue's end to the time
      // of the latest open or close, for as long as myLifetime lasts.
      issueStatisticsProperty.Advise(myLifetime, statistics =>
      {
        // The null-conditional means an issue without a payload only has its end moved.
        presentationIssue.Payload?.WithCounterMetric(statistics.MaxConnectionCount);
        mySessionDataContainer.MoveExpandableIssueEnd(presentationIssue, statistics.End);
      });
        
      return presentationIssue;
    }

    /// <summary>
    /// Produces the details text together with highlight ranges. The text is a header line naming
    /// the process, then two indented lines: one with the peak connection count and one with the
    /// threshold. Each number is tagged as a metric, so it can be styled apart from its label.
    /// </summary>
    private IssueDetailsInfo GetDetailsInfo(SqlConnectionCountEventHandler.IssueStatistics data)
    {
      var highlightings = new List<IssueInfoHiglighting>();
      var sb = new StringBuilder();

      AppendTemplate(Strings.IssueNode_Details_Process + ": " + ProgramName + "\n", IssueInfoHighlightingId.RegularHeader);
      
      AppendTemplate("  " + Strings.IssueNode_Details_ConnectionsCount + " ", IssueInfoHighlightingId.RegularText);
      AppendTemplate($"{UnitPresenter.Connections(data.MaxConnectionCount, true)}", IssueInfoHighlightingId.Metric);
      AppendTemplate("\n", IssueInfoHighlightingId.RegularText);
      
      AppendTemplate("  " + Strings.IssueNode_Details_Threshold + ": ", IssueInfoHighlightingId.RegularText);
      AppendTemplate($"{UnitPresenter.Connections(myInitialThreshold, true)}", IssueInfoHighlightingId.Metric);
      AppendTemplate("\n", IssueInfoHighlightingId.RegularText);

      return new IssueDetailsInfo(sb.ToString(), highlightings);
      
      // Records the span each appended piece occupies, from the length before appending to the
      // length after; for example, appending a 5-character text to a builder holding 12 characters
      // gives a highlighting from 12 to 17.
      void AppendTemplate(string text, IssueInfoHighlightingId issueInfoHighlightingId = IssueInfoHighlightingId.RegularText)
      {
        int start = sb.Length;
        sb.Append(text);
        highlightings.Add(new IssueInfoHiglighting(issueInfoHighlightingId, start, sb.Length));
      }
    }
  }
}
