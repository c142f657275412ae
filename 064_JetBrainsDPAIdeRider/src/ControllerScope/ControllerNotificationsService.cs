/*
 * Shows the insufficient-resource ETW notification when a session is aborted with error code 1450.
 * It subscribes only if the setting that allows the notification is on when the service is built.
 * After showing the notification it turns that setting off, so services built later skip the
 * subscription.
 */
using DPA.Core;
using DPA.Core.DataCollector;
using DPA.Core.Settings;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.DPA.Ide.Core;

namespace JetBrains.DPA.Ide.Rider.ControllerScope
{
  [UsedImplicitly]
  public class ControllerNotificationsService
  {
    public ControllerNotificationsService(
      ISettingsStore settingsStore,
      IPresentationCollectorHost presentationCollectorHost,
      DpaProtocolSolution solution,
      INotificationsPublisher notificationsPublisher,
      Lifetime lifetime)
    {
      var settingsLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);

      // The setting is read once here, so turning it on later has no effect until the service is
      // built again.
      if (settingsLive.GetValue<DpaSettings, bool>(DpaSettings.IsInsufficientResourceEtwNotificationEnabledExpr))
      {
        solution.SessionAbortedNotification.Advise(lifetime, errorCode =>
        {
          if ((int)errorCode == 1450)
          {
            notificationsPublisher.ShowInsufficientResourceEtwNotification();
            // Writing false is saved application-wide but does not remove this subscription, so
            // another 1450 during the same lifetime still shows the notification.
            settingsLive.SetValue<DpaSettings, bool>(DpaSettings.IsInsufficientResourceEtwNotificationEnabledExpr, false);
          }
        });
      }
    }
  }
}
