/*
 * Forwards monitoring action events from the frontend to the usages collector. Each time the
 * model's MonitoringStatistics value becomes non-null, the constructor subscribes to three action
 * signals on it. Each handler wraps the statistics id and casts the issue kind before calling the
 * collector. All subscriptions are tied to the main-thread lifetime.
 */
using DPA.Core.ShellComponents;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Rider.Monitoring {
  [UsedImplicitly]
  public class RiderFrontendMonitoringStatisticsSubscription {
    public RiderFrontendMonitoringStatisticsSubscription(
      DpaModel dpaModel,
      IMonitoringUsagesCollector monitoringStatistics,
      MainThreadLifetime mainThreadLifetime
    ) {
      dpaModel.MonitoringStatistics.AdviseNotNull(mainThreadLifetime.Lifetime, statistics => {
        statistics.OnActionDetailsNavigateTo.Advise(mainThreadLifetime.Lifetime, args =>
          monitoringStatistics.OnActionDetailsNavigateTo(new(args.MonitoringStatisticsId),
            (MonitoringIssueKind) args.MonitoringIssueKind));
        statistics.OnActionDetailsHelp.Advise(mainThreadLifetime.Lifetime, args =>
          monitoringStatistics.OnActionDetailsHelp(new(args.MonitoringStatisticsId), (MonitoringIssueKind) args.MonitoringIssueKind, default(HelpTarget)));
        statistics.OnActionCallstackNavigateTo.Advise(mainThreadLifetime.Lifetime, args =>
          monitoringStatistics.OnActionCallstackNavigateTo(new(args.MonitoringStatisticsId), (MonitoringIssueKind) args.MonitoringIssueKind));
      });
    }
  }
}
