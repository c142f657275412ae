/*
 * Maps monitoring data kinds to the issue kinds used for session statistics, covering the UI
 * freeze, hotspot, GC pressure, SQL and ASP kinds.
 */
using System;
using DPA.Core.SolutionComponents;
using DPA.Monitoring.Services.Issues;

namespace DPA.Monitoring.Services
{
    public static class MonitoringStatisticsEx
    {
        /// <summary>
        /// Kinds with no issue counterpart, such as TotalMemoryUsage, CpuUsage or Gc, throw
        /// ArgumentOutOfRangeException instead of returning a default, so callers must pass only
        /// the ten mapped kinds.
        /// </summary>
        public static MonitoringIssueKind ToStatisticsKind(this MonitoringDataKind dataKind)
        {
            return dataKind switch
            {
                MonitoringDataKind.UiFreeze => MonitoringIssueKind.UiFreeze,
                MonitoringDataKind.Hotspot => MonitoringIssueKind.Hotspot,
                MonitoringDataKind.GcPressure => MonitoringIssueKind.GcPressure,
                MonitoringDataKind.SqlCommandDuration => MonitoringIssueKind.SqlCommandDuration,
                MonitoringDataKind.SqlCommandCount => MonitoringIssueKind.SqlCommandCount,
                MonitoringDataKind.SqlRecordCount => MonitoringIssueKind.SqlRecordCount,
                MonitoringDataKind.SqlConnectionCount => MonitoringIssueKind.SqlConnectionCount,
                MonitoringDataKind.AspControllerActionDuration => MonitoringIssueKind.AspControllerActionDuration,
                MonitoringDataKind.AspHandlerDuration => MonitoringIssueKind.AspHandlerDuration,
                MonitoringDataKind.AspViewComponentDuration => MonitoringIssueKind.AspViewComponentDuration,
                _ => throw new ArgumentOutOfRangeException($"no {nameof(MonitoringIssueKind)} for {dataKind}")
            };
        }
    }
}
