using System;

namespace JetBrains.Rider.Backend.Features.Notifications;

/// <summary>
/// A button of a notification panel: its text and what clicking it does. The panel host shows it as
/// one of the panel's links.
/// </summary>
public class NotificationButton
{
  public string Text { get; }
  public Action OnClick { get; }

  public NotificationButton(string text, Action onClick)
  {
    Text = text;
    OnClick = onClick;
  }
}
