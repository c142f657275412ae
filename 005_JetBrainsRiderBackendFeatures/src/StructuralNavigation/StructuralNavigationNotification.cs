/*
 * Shows a one-time editor notification about structural navigation the first time the usage
 * counter named "TabNavigation" goes from zero to one. The constructor waits until the usage
 * statistics counters become available, and then Init subscribes to that counter under a nested
 * lifetime. Init ends that lifetime as soon as the count reaches one or more. The explanation is
 * queued under a read lock and shows a panel whose three buttons each end the panel's own
 * lifetime, which removes the panel. "Never show again" also turns the structural navigation
 * editor setting off application-wide.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FileTypes;
using JetBrains.MelbeTra.Feature.Services.Editor;
using JetBrains.Rider.Backend.Features.Notifications;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.StructuralNavigation
{
    [SolutionComponent]
    public class StructuralNavigationNotification
    {
        private const string Message =
            "You've just used Structural Navigation. It selects next/previous code element.";

        private const string PanelId = "StructuralNavigation";

        private readonly Lifetime myLifetime;

        [NotNull] private readonly IUsageStatisticsCounters myUsageStatisticsCounters;
        [NotNull] private readonly IShellLocks myLocks;
        [NotNull] private readonly NotificationPanelHost myNotificationPanelHost;
        [NotNull] private readonly OptionsManager myOptionsManager;
        [NotNull] private readonly IProjectFileTypeServices myProjectFileTypeServices;

        /// <summary>
        /// Bound live to the application-wide context, so the value written from the panel lands in
        /// that context rather than in a solution-level one.
        /// </summary>
        private readonly IContextBoundSettingsStoreLive myBoundSettings;

        public StructuralNavigationNotification(
            Lifetime lifetime,
            [NotNull] ISettingsStore settingsStore,
            [NotNull] IUsageStatisticsCounters usageStatisticsCounters,
            [NotNull] IShellLocks locks,
            [NotNull] NotificationPanelHost notificationPanelHost,
            [NotNull] OptionsManager optionsManager,
            [NotNull] IProjectFileTypeServices projectFileTypeServices
        )
        {
            myLifetime = lifetime;
            myUsageStatisticsCounters = usageStatisticsCounters;
            myLocks = locks;
            myNotificationPanelHost = notificationPanelHost;
            myOptionsManager = optionsManager;
            myProjectFileTypeServices = projectFileTypeServices;

            myBoundSettings = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);

            // Init runs once, when availability first becomes true, and does not run again if it
            // changes later.
            usageStatisticsCounters.IsAvailable.WhenTrueOnce(lifetime, Init);
        }

        private void Init()
        {
            // A separate nested lifetime lets the counter subscription end early while the
            // component itself stays alive.
            var subscriptionDefinition = myLifetime.CreateNested();
            myUsageStatisticsCounters.GetCounter("TabNavigation").WhenNotNull(myLifetime,
                counter => counter.Count.Change.Advise(subscriptionDefinition.Lifetime, args =>
                {
                    // Only the first increment qualifies: a change from 0 to 1 shows the
                    // explanation, while 1 to 2, or a report with no old value, does not.
                    if (args.HasOld && args.Old == 0 && args.New == 1)
                        myLocks.ExecuteOrQueueReadLockEx(myLifetime, "Show Tab Navigation explanation", ExplainTabNavigation);

                    if (args.New >= 1)
                    {
                        // The subscription is ended from inside its own handler, which the nested
                        // lifetime has to allow first; once the count is 1 or more, no further
                        // changes are watched.
                        subscriptionDefinition.AllowTerminationUnderExecution = true;
                        subscriptionDefinition.Terminate();
                    }
                }));
        }

        private void ExplainTabNavigation()
        {
            // Each panel gets its own nested lifetime; ending it, from a button or through the
            // component's lifetime, removes the panel with this ID.
            var notificationDef = myLifetime.CreateNested();
            notificationDef.Lifetime.AddAction(() => { myNotificationPanelHost.RemovePanel(PanelId); });

            myNotificationPanelHost.AddPanel(notificationDef.Lifetime, PanelId, Message,
                new NotificationButton("Dismiss", () => notificationDef.Terminate()),
                    new NotificationButton("Never show again",
                        () =>
                        {
                            myBoundSettings.SetValue((EditorSettings s) => s.StructuralNavigationIsEnabled, false);
                            notificationDef.Terminate();
                        }),
                    new NotificationButton("Open settings",
                        () =>
                        {
                            myOptionsManager.ShowOptionsModal("EditorBehavior");
                            notificationDef.Terminate();
                        }), tc => myProjectFileTypeServices.IsStructuralNavigationEnabled(tc));
        }
    }
}
