/*
 * When its lifetime ends, logs the collected call-stack statistics and reports a final issue
 * summary for the session. The summary holds a tally per issue kind plus totals taken from the
 * container's issue counts. The tally walks the issue list by index, including filtered issues,
 * and sorts each issue into one of ten counters by its kind.
 */
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using DPA.Core.DataSessionScope;
using DPA.Core.SolutionComponents;
using DPA.Monitoring.Services.Issues;

namespace DPA.Monitoring.Services
{
    /// <summary>
    /// The annotation tells JetBrains code analysis that the type is used even though no direct
    /// reference to it appears.
    /// </summary>
    [UsedImplicitly]
    public class RunNetScopeStatisticReport
    {
        public RunNetScopeStatisticReport(Lifetime lifetime,
            IMonitoringSessionDataContainer container,
            CallstackStatistics statistics)
        {
            // Everything runs in the termination handler, so the counts are taken once, as the
            // lifetime ends.
            lifetime.OnTermination(() =>
            {
                statistics.LogData();

                var gcPressure = 0;
                var uiFreeze = 0;
                var hotspot = 0;
                var sqlDuration = 0;
                var sqlCount = 0;
                var sqlRecords = 0;
                var sqlConnections = 0;
                var aspController = 0;
                var aspHandler = 0;
                var aspView = 0;

                var counts = container.GetIssueCount();
                // Walks indices 0 to Count minus 1 and passes includeFiltered as true to GetIssue.
                // Kinds outside the switch, such as the memory or CPU kinds, fall through
                // uncounted, so the per-kind numbers can add up to less than Count.
                for (int i = 0; i < counts.Count; ++i)
                {
                    var iss = container.GetIssue(i, true);
                    switch (iss.Kind)
                    {
                        case MonitoringDataKind.GcPressure:
                            gcPressure++;
                            break;
                        case MonitoringDataKind.UiFreeze:
                            uiFreeze++;
                            break;
                        case MonitoringDataKind.Hotspot:
                            hotspot++;
                            break;
                        case MonitoringDataKind.SqlCommandDuration:
                            sqlDuration++;
                            break;
                        case MonitoringDataKind.SqlCommandCount:
                            sqlCount++;
                            break;
                        case MonitoringDataKind.SqlRecordCount:
                            sqlRecords++;
                            break;
                        case MonitoringDataKind.SqlConnectionCount:
                            sqlConnections++;
                            break;
                        case MonitoringDataKind.AspControllerActionDuration:
                            aspController++;
                            break;
                        case MonitoringDataKind.AspHandlerDuration:
                            aspHandler++;
                            break;
                        case MonitoringDataKind.AspViewComponentDuration:
                            aspView++;
                            break;
                    }
                }

                // TotalCount adds Count and Original, while MergedCount is Count alone; for
                // example, Count 5 and Original 3 report a total of 8 and a merged count of 5.
                // FilteredCount passes Filtered through, and the Muted figure is not reported.
                container.SessionStatistics.ReportIssuesCounts(
                    new MonitoringIssuesCounts
                    {
                        GcPressure = gcPressure,
                        UiFreeze = uiFreeze,
                        Hotspot = hotspot,
                        SqlCommandDuration = sqlDuration,
                        SqlCommandCount = sqlCount,
                        SqlRecordCount = sqlRecords,
                        SqlConnectionCount = sqlConnections,
                        AspControllerActionDuration = aspController,
                        AspHandlerDuration = aspHandler,
                        AspViewComponentDuration = aspView,
                        TotalCount = counts.Count + counts.Original,
                        MergedCount = counts.Count,
                        FilteredCount = counts.Filtered
                    });
            });
        }
    }
}
