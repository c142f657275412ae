using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Notifications;

namespace JetBrains.Rider.Backend.Features.Notifications;

/// <summary>
/// The rest of the notification: what its factories give it (no additional commands stand for an
/// empty list).
/// </summary>
public readonly partial struct RiderNotification
{
  private RiderNotification(NotificationSeverity severity, [NotNull] string title, [NotNull] string body,
    [CanBeNull] Action onHyperlinkClick, bool silent, TimeSpan? expirationTimeSpan, OpenRiderSettingsAction? openSettings,
    [CanBeNull] IReadOnlyList<UserNotificationCommand> additionalCommands)
  {
    Severity = severity;
    Title = title;
    Body = body;
    OnHyperlinkClick = onHyperlinkClick;
    Silent = silent;
    ExpirationTimeSpan = expirationTimeSpan;
    OpenSettings = openSettings;
    AdditionalCommands = additionalCommands ?? Array.Empty<UserNotificationCommand>();
  }
}
