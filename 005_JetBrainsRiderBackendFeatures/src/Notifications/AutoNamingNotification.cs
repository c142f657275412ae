/*
 * Shows an editor notification whenever any injected auto-naming detection reports detected C#
 * naming rules. The constructor subscribes a notifier to every detection's OnShowNotification
 * signal for the component's lifetime. Each signal builds a panel with Configure, Disable and
 * Close links on its own fresh lifetime and shows it on opened documents. Every link turns off
 * that detection's notification and disposes that lifetime, ending the panel and links created
 * under it.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Naming.AutoNaming;
using JetBrains.MelbeTra.Psi.CSharp.Naming2;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Notifications
{
  [SolutionComponent]
  public class AutoNamingNotification
  {
    private readonly Lifetime myLifetime;
    [NotNull] private readonly NotificationPanelHost myNotificationPanelHost;
    /// <summary>
    /// Application-wide settings store, so the Disable link's write applies outside any one
    /// solution.
    /// </summary>
    private readonly IContextBoundSettingsStore mySettings;

    public AutoNamingNotification([NotNull] Lifetime lifetime, [NotNull] IEnumerable<IAutoNamingDetection> detections,
      [NotNull] ISettingsStore store,
      [NotNull] NotificationPanelHost notificationPanelHost)
    {
      myLifetime = lifetime;
      mySettings = store.BindToContextTransient(ContextRange.ApplicationWide);
      myNotificationPanelHost = notificationPanelHost;

      foreach (var detection in detections)
      {
        // Each detection gets its own notifier, so the links act only on the detection that raised
        // the result.
        detection.OnShowNotification.Advise(lifetime, GetNotifier(detection));
      }
    }

    private Action<AutoNamingResult> GetNotifier(IAutoNamingDetection detection)
    {
      return result =>
      {
        // A new definition per result lets each shown panel be dismissed on its own, without
        // touching other panels or the component lifetime.
        var notificationLifetime = new LifetimeDefinition();

        void CreateAndShowNotification(LifetimeDefinition lt)
        {
          var localLifetime = lt.Lifetime;

          var closeLink = new NotificationPanelCallbackHyperlink(localLifetime, Strings.Close_Text, false,
            () =>
            {
              // Close only stops this detection from notifying; the auto-detected rules stay
              // applied.
              detection.DisableNotification();
              lt.Dispose();
            });

          var disableLink = new NotificationPanelCallbackHyperlink(localLifetime, Strings.Disable_Text,
            false,
            () =>
            {
              detection.DisableNotification();
              // Unlike Close, this also clears ApplyAutoDetectedRules, so the detected rules are
              // no longer applied.
              mySettings.SetValue((CSharpNamingSettings s) => s.ApplyAutoDetectedRules, false);
              lt.Dispose();
            });
          var configureLink = new NotificationPanelCallbackHyperlink(localLifetime, Strings.Configure_Text,
            false,
            () =>
            {
              // Opens the options dialog at the page the result points to before the panel is
              // dismissed.
              Shell.Instance.GetComponent<OptionsManager>().ShowOptionsModal(result.PageHyperlink);
              detection.DisableNotification();
              lt.Dispose();
            });
          var panel = new NotificationPanel(Strings.RiderDetectsNamingConventionsInOpened_Text, "CSharpAutoNaming",
            new INotificationPanelHyperlink[] {configureLink, disableLink, closeLink});
          // The filter keeps the panel to documents whose moniker ends in ".cs"; the panel lives
          // until one of the links disposes the lifetime.
          myNotificationPanelHost.ShowNotificationForAllOpenedWithFilter(localLifetime, Lazy.Of(panel),
            t => t.Document.Moniker.EndsWith(".cs"));
        }

        CreateAndShowNotification(notificationLifetime);
      };
    }
  }
}
