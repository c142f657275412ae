/*
 * Notification panel with a message that converts itself into a protocol model.
 */
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Notifications;

public interface INotificationPanel
{
  string Message { get; }

  NotificationPanelModel ConvertToModel();
}
