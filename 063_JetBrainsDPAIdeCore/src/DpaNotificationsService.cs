/*
 * Shows the issues notification the first time processing has finished with at least one issue
 * found. The processing state, moved to the main thread, is combined with the current issue
 * counts. A one-shot subscription waits for the first pair that meets both conditions. The setting
 * is read once at construction and is set to false after showing, so later constructions do not
 * subscribe.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DPA.Ide.Core.IdeEvents;
using JetBrains.Lifetimes;
using JetBrains.Util;
using DPA.Core.Processing;
using DPA.Core.Settings;
using DPA.Core.Model;

namespace JetBrains.DPA.Ide.Core
{
  [UsedImplicitly]
  public class DpaNotificationsService
  {
    public DpaNotificationsService(ISettingsStore settingsStore,
                                   ScopeProcessingState scopeProcessingState,
                                   IndicatorIssuesCount indicatorIssuesCount,
                                   INotificationsPublisher notificationsPublisher,
                                   Lifetime lifetime)
    {
      var settingsLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      if (settingsLive.GetValue(DpaSettings.IsIssuesNotificationEnabledExpr))
      {
        // SubscribeOnce checks the predicate on every combined pair and runs the action only for
        // the first match. For example, Finished with zero issues is skipped, and a later pair
        // with a non-zero count triggers the notification.
        scopeProcessingState.State
                            .SwitchToMainThread(false)
                            .Combine(indicatorIssuesCount.Count)
                            .SubscribeOnce(lifetime, pair => pair.First == ProcessingState.Finished && pair.Second.IssuesCount != 0,
                                           pair =>
                                           {
                                             // Each flag is true when that category's own count is
                                             // non-zero, so the notification can list any mix of
                                             // the three categories.
                                             notificationsPublisher.ShowIssuesNotification(pair.Second.AllocationIssuesCount != 0,
                                                                                           pair.Second.SqlIssuesCount != 0,
                                                                                           pair.Second.AspIssuesCount != 0);
                                             settingsLive.SetValue(DpaSettings.IsIssuesNotificationEnabledExpr, false);
                                           });
      }
    }
  }
}
