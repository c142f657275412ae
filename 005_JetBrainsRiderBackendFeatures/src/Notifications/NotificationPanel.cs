/*
 * Backend-side panel and hyperlink objects that turn themselves into the Rd models sent to the
 * frontend. A panel holds a message, an id and hyperlinks, and converts each hyperlink in order
 * when it builds its own model.
 */
using System;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Notifications;

public class NotificationPanel : INotificationPanel
{
  public string Message { get; protected set; }
  protected string PanelId { get; set; }

  protected INotificationPanelHyperlink[] Hyperlinks;

  public NotificationPanel(string message, string panelId, INotificationPanelHyperlink[] hyperlinks)
  {
    Hyperlinks = hyperlinks;
    Message = message;
    PanelId = panelId;
  }

  public NotificationPanelModel ConvertToModel()
  {
    return new NotificationPanelModel(PanelId, Message,
      Hyperlinks.Select(t => t.ConvertToModel()).ToArray());
  }
}

public class NotificationPanelCallbackHyperlink : INotificationPanelHyperlink
{
  private readonly Lifetime myLifetimeForCallback;
  private readonly Action myCallback;
  public string Text { get; }
  private readonly bool myShowInIntentionMenu;

  public NotificationPanelCallbackHyperlink(Lifetime lifetimeForCallback, string text, bool showInIntentionMenu,
    Action callback)
  {
    myLifetimeForCallback = lifetimeForCallback;
    myCallback = callback;
    myShowInIntentionMenu = showInIntentionMenu;
    Text = text;
  }

  public NotificationPanelHyperlinkModel ConvertToModel()
  {
    var callbackHyperlinkModel = new NotificationPanelCallbackHyperlinkModel(Text, false, myShowInIntentionMenu);
    // Each call builds a fresh model and subscribes its Clicked signal for the callback lifetime.
    // A panel converted for several editors therefore runs the same callback from any of them
    // until that lifetime ends.
    callbackHyperlinkModel.Clicked.Advise(myLifetimeForCallback, _ => myCallback());
    return callbackHyperlinkModel;
  }
}

public class NotificationPanelOpenSettingsHyperlink : INotificationPanelHyperlink
{
  private readonly string mySettingsHyperlink;
  private readonly bool myShowInIntentionMenu;
  public string Text { get; }

  public NotificationPanelOpenSettingsHyperlink(string text, bool showInIntentionMenu,
    string settingsHyperlink)
  {
    mySettingsHyperlink = settingsHyperlink;
    myShowInIntentionMenu = showInIntentionMenu;
    Text = text;
  }

  public NotificationPanelHyperlinkModel ConvertToModel()
  {
    // Only the text and the settings target string go to the frontend; no click callback is kept
    // on the backend.
    return new NotificationPanelOpenSettingsHyperlinkModel(mySettingsHyperlink, Text, false, myShowInIntentionMenu);
  }
}
