/*
 * Shows two one-off warnings, each gated by an application-wide setting that is read once in this
 * constructor. The first appears when the collector host reports it is not running. The second
 * appears when a session fails to start with error code 1450. After either warning is shown, its
 * setting is set to false, so later constructions skip that subscription.
 */
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using DPA.Core.DataCollector;
using DPA.Core.Processing;
using DPA.Core.Settings;

namespace JetBrains.DPA.Ide.Core
{
  [UsedImplicitly]
  public class ControllerNotificationsService
  {
    public ControllerNotificationsService(ISettingsStore settingsStore,
                                          IPresentationCollectorHost presentationCollectorHost,
                                          ISessionSignals sessionSignals,
                                          INotificationsPublisher notificationsPublisher,
                                          Lifetime lifetime)
    {
      var settingsLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      if (settingsLive.GetValue(DpaSettings.IsNoEtwHostNotificationEnabledExpr))
      {
        // AdviseUntil drops the handler once it returns true, so the first false value shows the
        // warning and ends the subscription.
        presentationCollectorHost.HostIsRunning.AdviseUntil(lifetime, isRunning =>
        {
          if (!isRunning)
          {
            notificationsPublisher.ShowNoEtwHostNotification();
            settingsLive.SetValue(DpaSettings.IsNoEtwHostNotificationEnabledExpr, false);
          }
          return !isRunning;
        });
      }
      if (settingsLive.GetValue(DpaSettings.IsInsufficientResourceEtwNotificationEnabledExpr))
      {
        // Plain Advise stays subscribed for the whole lifetime, and the cleared setting is not
        // checked again inside the handler.
        sessionSignals.SessionStartErrorSignal.Advise(lifetime, (errorCode) =>
        {
          if (errorCode == 1450)
          {
            notificationsPublisher.ShowInsufficientResourceEtwNotification();
            settingsLive.SetValue(DpaSettings.IsInsufficientResourceEtwNotificationEnabledExpr, false);
          }
        });
      }
    }
  }
}
