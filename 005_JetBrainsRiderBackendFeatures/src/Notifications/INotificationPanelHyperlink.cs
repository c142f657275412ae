/*
 * Hyperlink inside a notification panel that has text and converts itself into a protocol model.
 */
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Notifications;

public interface INotificationPanelHyperlink
{
  string Text { get; }

  NotificationPanelHyperlinkModel ConvertToModel();
}
