/*
 * Maps monitoring data kinds to help topic ids, and issue types to monitoring data kinds.
 * HelpKeyword covers the SQL, ASP, GC pressure, UI freeze and hotspot kinds. ToMonitoringDataKind
 * maps only the seven SQL and ASP issue types, each to the data kind of the same name. The two
 * mappings fail differently on values they do not list.
 */
using System;
using DPA.Core.Model;
using DPA.Monitoring.Services.Issues;
using JetBrains.Application.Help;

namespace DPA.Monitoring.Services;

public static class MonitoringDataKindEx
{
  public static HelpId HelpKeyword(this MonitoringDataKind type) =>
    type switch
    {
      MonitoringDataKind.SqlCommandCount => HelpId.IDEA_DPA_SqlCommandCount,
      MonitoringDataKind.SqlRecordCount => HelpId.IDEA_DPA_SqlRecordCount,
      MonitoringDataKind.SqlConnectionCount => HelpId.IDEA_DPA_SqlConnectionCount,
      MonitoringDataKind.SqlCommandDuration => HelpId.IDEA_DPA_SqlCommandDuration,
      MonitoringDataKind.AspControllerActionDuration => HelpId.IDEA_DPA_AspControllerActionDuration,
      MonitoringDataKind.AspHandlerDuration => HelpId.IDEA_DPA_AspHandlerDuration,
      MonitoringDataKind.AspViewComponentDuration => HelpId.IDEA_DPA_AspViewComponentDuration,
      MonitoringDataKind.GcPressure => HelpId.IDEA_DPA_GcPressure,
      MonitoringDataKind.UiFreeze => HelpId.IDEA_DPA_UiFreeze,
      MonitoringDataKind.Hotspot => HelpId.IDEA_DPA_Hotspot,
      _ => default
    };

  public static MonitoringDataKind ToMonitoringDataKind(this IssueType issueType) =>
    issueType switch
    {
      IssueType.SqlCommandCount => MonitoringDataKind.SqlCommandCount,
      IssueType.SqlRecordCount => MonitoringDataKind.SqlRecordCount,
      IssueType.SqlConnectionCount => MonitoringDataKind.SqlConnectionCount,
      IssueType.SqlCommandDuration => MonitoringDataKind.SqlCommandDuration,
      IssueType.AspControllerActionDuration => MonitoringDataKind.AspControllerActionDuration,
      IssueType.AspHandlerDuration => MonitoringDataKind.AspHandlerDuration,
      IssueType.AspViewComponentDuration => MonitoringDataKind.AspViewComponentDuration,
      _ => throw new ArgumentOutOfRangeException(nameof(issueType), issueType, null)
    };
}
