/*
 * Passes Rider frontend statistics signals on to the DPA usages collector. Each time the
 * main-thread view of the model's Statistics property delivers a value, four signals on it are
 * subscribed. Each signal calls the matching collector method. Cancel events carry Rider model
 * enums, which are mapped onto the core ExecutionType and DpaCancelReason before being reported. A
 * value with no mapping throws instead of being reported.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using DPA.Core.Assembler;
using DPA.Core.ShellComponents;
using DpaCancelReason = DPA.Core.Session.DpaCancelReason;

namespace JetBrains.DPA.Ide.Core.IdeEvents
{
  /// <summary>
  /// Redirect usage collection events, produced from Rider Frontend to platform usage collector.
  /// </summary>
  [UsedImplicitly]
  public class RiderFrontendStatisticsSubscription
  {
    public RiderFrontendStatisticsSubscription(
      DpaModel dpaModel,
      IDpaUsagesCollector solutionUsagesCollector,
      IScopeRunner scopeRunner,
      Lifetime lifetime)
    {
      // The statistics model is observed through the scope runner's main-thread property, so the
      // handlers below are attached on the main thread.
      scopeRunner.GetMainThreadProperty(dpaModel.Statistics).Advise(lifetime, statistics =>
      {
        // The inner subscriptions use the constructor's lifetime, not a per-value lifetime.
        statistics.ReportDpaCancelled.Advise(lifetime, dpaCancelledArgs =>
        {
          solutionUsagesCollector.DpaRunCancelled(ConvertRunType(dpaCancelledArgs.RunType), ConvertDpaCancelReason(dpaCancelledArgs.Reason));
        });

        statistics.IssuesNotificationShown.Advise(lifetime, _ => { solutionUsagesCollector.IssuesNotificationShown(); });

        statistics.IssuesFromNotificationOpened.Advise(lifetime, _ =>
        {
          solutionUsagesCollector.IssuesFromNotificationOpened();
        });

        statistics.HelpFromNotificationOpened.Advise(lifetime, _ =>
        {
          solutionUsagesCollector.HelpFromNotificationOpened();
        });
      });
    }

    /// <summary>
    /// Maps each listed Rider cancel reason to the core member of the same name; any other value
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private static DpaCancelReason ConvertDpaCancelReason(JetBrains.Rider.Model.DpaCancelReason dpaCancelReason)
    {
      switch (dpaCancelReason)
      {
        case JetBrains.Rider.Model.DpaCancelReason.Userrequest:
          return DpaCancelReason.Userrequest;
        case JetBrains.Rider.Model.DpaCancelReason.Other:
          return DpaCancelReason.Other;
        default:
          throw new ArgumentOutOfRangeException("Reason");
      }
    }

    /// <summary>
    /// Only the two application-wide profiling run types have a mapping; any other RunType throws
    /// with the offending value attached.
    /// </summary>
    private static ExecutionType ConvertRunType(RunType runType)
    {
      switch (runType)
      {
        case RunType.ApplicationWideIdleProfiling:
          return ExecutionType.ApplicationWideIdleProfiling;
        case RunType.ApplicationWideWorkspaceProfiling:
          return ExecutionType.ApplicationWideWorkspaceProfiling;
        default:
          throw new ArgumentOutOfRangeException(nameof(runType), runType, null);
      }
    }
  }
}
