/*
 * Turns SQL command duration statistics into presentation issues for the monitoring session. The
 * constructor passes the shared base class the filter state, the duration threshold setting and
 * the license flag. The overrides here provide the suppression state and build the issue. Each
 * issue is started as an expandable entry at the first execution's start time and then follows its
 * statistics property: every new value refreshes the displayed max duration and moves the issue's
 * end. The details text is built only when details are opened, from whatever statistics value is
 * current then.
 */
using DPA.Core;
using DPA.Core.Actions;
using DPA.Core.Model;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing.Impl.CodebaseFilterService;
using DPA.Core.Resources;
using DPA.Core.Settings;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using DPA.Monitoring.Services.Issues;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace DPA.Monitoring.Services.EventHandlers.Sql
{
  using IssueKey = SqlCommandDurationEventHandler.IssueKey;
  using IssueStatistics = SqlCommandDurationEventHandler.IssueStatistics;

  public class SqlCommandDurationIssuesHandler : SqlIssuesHandler<IssueKey, IssueStatistics, TimeSpan>
  {
    private IMonitoringSessionStatistics myMonitoringStatistics;
    /// <summary>
    /// Threshold value captured at construction and shown in the details text as the limit against
    /// which executions are counted.
    /// </summary>
    private readonly TimeSpan myInitialThreshold;

        public SqlCommandDurationIssuesHandler(IMonitoringSessionDataContainer sessionDataContainer, ISuppressService suppressService,
            global::DPA.Core.Session.Metadata.ICallTree callTree, global::DPA.Core.Session.Metadata.ISessionMetadata sessionMetadata,
            IAsyncResolver asyncResolver, global::DPA.Core.Settings.IMonitoringSharedSettings settings, ILicenseService licenseService,
            global::DPA.Core.ControllerScope.IProcessorFacade.SessionStartingArgs sessionStartingArgs,
            ICodebaseAccessService codebaseAccessService, IMonitoringSessionStatistics sessionStatistics, JetBrains.Lifetimes.Lifetime lifetime)
            : base(sessionDataContainer, suppressService, callTree, sessionMetadata, asyncResolver, settings.FilterState,
                settings.SqlCommandDurationInspectionThreshold, licenseService.IsLicensed, sessionStartingArgs, codebaseAccessService, IssueType.SqlCommandDuration, lifetime)
        {
            myMonitoringStatistics = sessionStatistics;
            myInitialThreshold = settings.SqlCommandDurationInspectionThreshold.Value;
        }

    protected override SuppressState<TimeSpan> GetSuppressState(IssueKey issueKey, string? messageId)
    {
      // Suppression is looked up by command text together with parameters parsed from the message
      // id, which may be null.
      return SuppressionUtils.GetSqlCommandDurationSuppressState(
        issueKey.CommandText,
        SuppressionUtils.ParseParameters(messageId));
    }

    protected override IIssue CreatePresentationIssue(
      IssueKey key,
      IReadonlyProperty<IssueStatistics> issueStatisticsProperty,
      Method method,
      StackTrace stacktrace)
    {
      // Deferred so that opening details reads the statistics current at that moment instead of
      // those present at creation. When an async declaration method exists, its name is used in
      // place of the method's own.
      Func<OpenDetailsArgs> details = () =>
      {
        var stackTraceText = new StringBuilder().AppendIssueStackFrames(stacktrace.StackFrames.WhereNotNull(), null, false, true).ToString();
        var detailsInfo = GetDetailsInfo(issueStatisticsProperty.Value);
        return new OpenDetailsArgs(
          (method.AsyncDeclarationMethod ?? method).NameParts.Name,
          IssueType.SqlCommandDuration.PresentFullName(),
          IssueType.SqlCommandDuration.PresentDescription(),
          IssueType.SqlCommandDuration.ToMonitoringDataKind().HelpKeyword().ToString(),
          detailsInfo.CustomInfo,
          detailsInfo.Highlightings,
          (method.AsyncDeclarationMethod ?? method).NameParts.Fqn,
          string.Empty,
          key.CommandText,
          stackTraceText,
          new IssueStatisticsArgs(myMonitoringStatistics.Id.ActivityId, 256));
      };

      // The payload starts with the max duration known at creation; the subscription below keeps
      // it current.
      var payload = new IssuePayload(
        MonitoringDataKind.SqlCommandDuration,
        true,
        null,
        key.CommandText,
        null,
        stacktrace,
        null,
        issueStatisticsProperty.Value.MaxDuration,
        details,
        method,
        null);

      var presentationIssue = mySessionDataContainer.StartExpandableIssue(MonitoringDataKind.SqlCommandDuration, issueStatisticsProperty.Value.Start, payload);
      // The subscription lasts for the handler's lifetime. Each new statistics value rewrites the
      // duration metric when a payload exists and moves the issue's end to the latest execution's
      // end.
      issueStatisticsProperty.Advise(myLifetime, statistics =>
      {
        presentationIssue.Payload?.WithDurationMetric(statistics.MaxDuration);
        mySessionDataContainer.MoveExpandableIssueEnd(presentationIssue, statistics.End);
      });

      return presentationIssue;
    }

    private IssueDetailsInfo GetDetailsInfo(IssueStatistics data)
    {
      // Builds the details text and, alongside it, one highlight range per appended fragment. Each
      // range is tagged with the kind used to colour that fragment.
      var highlightings = new List<IssueInfoHiglighting>();
      var sb = new StringBuilder();
      EmitText(Strings.IssueNode_Details_Process + ": " + ProgramName + "\n", IssueInfoHighlightingId.Path);
      EmitText("  " + Strings.IssueNode_Details_TheSqlCommandWasExecuted + " ", IssueInfoHighlightingId.Text);
      EmitText(UnitPresenter.Times(data.TotalCount, true), IssueInfoHighlightingId.Number);
      EmitText(" (", IssueInfoHighlightingId.Text);
      EmitText(UnitPresenter.Times(data.CountOverThreshold, true), IssueInfoHighlightingId.Number);
      EmitText(" " + Strings.IssueNode_Details_Above + " ", IssueInfoHighlightingId.Text);
      EmitText(UnitPresenter.Duration(myInitialThreshold, true), IssueInfoHighlightingId.Number);
      EmitText(")\n", IssueInfoHighlightingId.Text);

      EmitText("  " + Strings.IssueNode_Details_TotalExecutionTime + ": ", IssueInfoHighlightingId.Text);
      EmitText(UnitPresenter.Duration(data.TotalDuration, true), IssueInfoHighlightingId.NonspecificKeyword);
      EmitText("\n", IssueInfoHighlightingId.Text);

      EmitText("  " + Strings.IssueNode_Details_MaxExecutionTime + ": ", IssueInfoHighlightingId.Text);
      EmitText(UnitPresenter.Duration(data.MaxDuration, true), IssueInfoHighlightingId.NonspecificKeyword);
      EmitText("\n", IssueInfoHighlightingId.Text);

      EmitText("  " + Strings.IssueNode_Details_AvgExecutionTime + ": ", IssueInfoHighlightingId.Text);
      // The average is computed with integer tick division. TotalCount is at least 1 because
      // Create starts it at 1, so 900 ms over 3 executions shows as 300 ms.
      EmitText(UnitPresenter.Duration(TimeSpan.FromTicks(data.TotalDuration.Ticks / data.TotalCount), true), IssueInfoHighlightingId.NonspecificKeyword);
      EmitText("\n", IssueInfoHighlightingId.Text);
      return new IssueDetailsInfo(sb.ToString(), highlightings);

      void EmitText(string text, IssueInfoHighlightingId issueInfoHighlightingId = IssueInfoHighlightingId.Text)
      {
        EmitText2(text, issueInfoHighlightingId, highlightings);
      }

      void EmitText2(string text, IssueInfoHighlightingId highlightingId, List<IssueInfoHiglighting> highlightings)
      {
        // A range runs from the buffer length before the append to the length after it: with 10
        // characters already present, a 7-character fragment records start 10 and end 17.
        var startOffset = sb.Length;
        sb.Append(text);
        highlightings.Add(new IssueInfoHiglighting(highlightingId, startOffset, sb.Length));
      }
    }
  }
}
