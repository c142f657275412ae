/*
 * Shows an error notification for a solution, with the integration's presentable name as its title
 * and the caller's rich text as its body.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.DotTrace.DataStructures.Resources;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model.Notifications;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.Snapshot;

public static class Notifications
{
  public static void ShowIncompatibleDotTraceVersionError(ISolution solution, NotificationsModel notificationsModel, string errorRichText)
  {
    // The project ID ties the notification to this solution, and an empty list is passed for
    // hyperlinks, so none are shown.
    var notification = new NotificationModel(solution.GetRdProjectId(), UIResources.RiderIntegrationPresentableName, errorRichText, true, RdNotificationEntryType.ERROR_MESSAGE, new List<NotificationHyperlink>(), null, null);
    notificationsModel.Notification(notification);
  }
}
