/*
 * Shows editor notification panels and popup notifications by turning backend objects into Rd
 * models for the frontend. NotificationPanelHost keeps a list of panels meant for open editors,
 * each with a filter and a lifetime. A panel reaches the matching editors already open when it is
 * registered, and OnTextControlAdded adds it to matching editors opened later. AddPanel and
 * RemovePanel wrap this with a per-id nested lifetime whose termination takes the panel away.
 * RiderNotificationPopupHost forwards UserNotifications entries and RiderNotification values to
 * the shell model as popups and wires the frontend's replies back to the notification's callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.DataContext;
using JetBrains.Application.Notifications;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Actions.InternalMenu;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.TextControl.DataContext;

namespace JetBrains.Rider.Backend.Features.Notifications;

[SolutionComponent]
public class NotificationPanelHost
{
  /// <summary>
  /// Next index handed out by GetIndex; it only grows, by two for each panel added to an editor.
  /// </summary>
  private int myPanelIndex;
  private readonly ITextControlHost myTextControlHost;
  private readonly ILogger myLogger;
  /// <summary>
  /// Panels to show in every matching editor, including editors opened later; each entry is added
  /// against its own lifetime.
  /// </summary>
  private readonly List<NotificationPanelContainer> myNotificationsForAllOpened = new List<NotificationPanelContainer>();

  /// <summary>
  /// Pairs a lazily built panel with the lifetime it lives for and the filter that picks which
  /// editors get it.
  /// </summary>
  private class NotificationPanelContainer
  {
    public readonly Lifetime Lifetime;
    [ItemCanBeNull]
    public readonly Lazy<NotificationPanel> Panel;
    public readonly Func<ITextControl, bool> Filter;

    public NotificationPanelContainer(Lifetime lifetime, Lazy<NotificationPanel> panel, Func<ITextControl, bool> filter)
    {
      Lifetime = lifetime;
      Panel = panel;
      Filter = filter;
    }
  }

  public NotificationPanelHost(Lifetime lifetime, ITextControlHost textControlHost, ILogger logger) {
    myTextControlHost = textControlHost;
    myLogger = logger;

    // Subscribes to editor creation so that registered panels reach editors opened afterwards.
    textControlHost.ViewHostTextControls(lifetime, OnTextControlAdded);
  }

  public void AddNotificationPanel(Lifetime lifetime, ITextControl textControl, NotificationPanel notificationPanel, Action? onTextControlClosed = null) {
    // The panel lives only while both the caller's lifetime and the editor are alive, and the
    // close callback runs when either ends.
    var awareLifetime = Lifetime.Intersect(lifetime, textControl.Lifetime);
    if (onTextControlClosed != null)
      awareLifetime.OnTermination(onTextControlClosed);
      
    var textControlModel = textControl.GetTextControlSynchronizer()?.TextControlModel;
    if (textControlModel == null) {
      myLogger.Error($"No text control model for {textControl}");
      return;
    }
    // The panel model joins the editor's notification panels under a fresh index and is tied to
    // the intersected lifetime.
    textControlModel.GetNotificationsPanels().Add(awareLifetime, GetIndex(), notificationPanel.ConvertToModel());
  }

  public void ShowNotificationForAllOpened(Lifetime lifetime, NotificationPanel notificationPanel) {
    // An already built panel and an always-true filter make this the unfiltered case.
    ShowNotificationForAllOpenedWithFilter(lifetime, Lazy.Of(notificationPanel), JetFunc<ITextControl>.True);
  }
  
  public void ShowNotificationForAllOpenedWithFilter(Lifetime lifetime, Lazy<NotificationPanel> notificationPanel, Func<ITextControl, bool> filter) {
    // Registered before the loop so that editors opened from now on are also covered, through
    // OnTextControlAdded.
    myNotificationsForAllOpened.Add(lifetime, new NotificationPanelContainer(lifetime, notificationPanel, filter));
    foreach (var textControl in myTextControlHost.GetTextControls()) {
      // Value builds the lazy panel at the first matching editor, and every editor then shares
      // that one instance.
      if (filter(textControl))
        AddNotificationPanel(lifetime, textControl, notificationPanel.Value);
    }
  }

  /// <summary>
  /// Panels added by id, each shown while its definition lives; removing the id ends it.
  /// </summary>
  private readonly Dictionary<string, LifetimeDefinition> myPanelsById = new Dictionary<string, LifetimeDefinition>();

  /// <summary>
  /// Shows a panel with the buttons as its links in every editor that the filter accepts, open now
  /// or later, until the lifetime ends or the panel is removed by its id.
  /// </summary>
  public void AddPanel(Lifetime lifetime, string panelId, string message, NotificationButton first, NotificationButton second,
    NotificationButton third, Func<ITextControl, bool> filter) {
    // Ending this nested definition, through RemovePanel or the outer lifetime, removes the panel
    // and its link subscriptions from every editor.
    var definition = lifetime.CreateNested();
    // Storing the definition under the id is what lets RemovePanel end it.
    myPanelsById[panelId] = definition;
    var hyperlinks = new[] { first, second, third }
      .Select(button => (INotificationPanelHyperlink)new NotificationPanelCallbackHyperlink(definition.Lifetime, button.Text, false, button.OnClick))
      .ToArray();
    ShowNotificationForAllOpenedWithFilter(definition.Lifetime, Lazy.Of(new NotificationPanel(message, panelId, hyperlinks)), filter);
  }

  /// <summary>
  /// Takes the panel of the id away from the editors.
  /// </summary>
  public void RemovePanel(string panelId) {
    // Unknown ids are ignored; a known id's entry is dropped before its lifetime is ended.
    if (myPanelsById.Remove(panelId, out var definition))
      definition.Terminate();
  }

  /// <summary>
  /// Returns the current value and steps by two, so successive calls give 0, 2, 4 and so on.
  /// </summary>
  private int GetIndex() {
    int result = myPanelIndex;
    myPanelIndex += 2;
    return result;
  }
  
  /// <summary>
  /// Runs for each editor as it is created and adds every registered panel whose filter accepts
  /// that editor.
  /// </summary>
  private void OnTextControlAdded(Lifetime textControlLifetime, TextControlId textControlId, ITextControl textControl) {
    foreach (var panel in myNotificationsForAllOpened)
    {
      if (!panel.Filter(textControl))
        continue;
      // Bound to both the editor and the panel lifetime, so the panel goes when either ends.
      var awareLifetime = Lifetime.Intersect(textControlLifetime, panel.Lifetime);
      var nonNullPanel = panel.Panel.Value.AssertNotNull("panel.Panel.Value");
      var textControlModel = textControl.GetTextControlSynchronizer()?.TextControlModel;
      if (textControlModel == null) {
        myLogger.Error($"No text control model for {textControl}");
        // A missing model is logged and only this panel is skipped; the loop goes on with the
        // rest.
        continue;
      }

      textControlModel.GetNotificationsPanels().Add(awareLifetime, GetIndex(), nonNullPanel.ConvertToModel());
    }
  }
}

/// <summary>
/// Submenu for the notification test action, present only in the internal visibility zone.
/// </summary>
[ZoneMarker(typeof(IInternalVisibilityZone))]
[ActionGroup(ActionGroupInsertStyles.Submenu, TextResourceType = typeof(Strings), TextResourceName = "NotificationsActionGroupText", Id = 2351)]
public class NotificationPanelMenu : IAction, IInsertLast<IntoInternalMenu>
{
  /// <summary>
  /// In the action system, the constructor's parameters name the actions placed in this group.
  /// </summary>
  public NotificationPanelMenu(NotificationPanelTestAction action)
  {

  }
}

[ZoneMarker(typeof(IInternalVisibilityZone))]
[Action("ShowTestPanel", typeof(Strings), "ShowTestPanelNotificationActionText", Id =2352)]
public class NotificationPanelTestAction : IExecutableAction
{
  /// <summary>
  /// Shared across executions, so each test panel gets the next number: 0, then 1, and so on.
  /// </summary>
  private static int ourNumber;

  public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
  {
    // The action is always enabled.
    return true;
  }

  public void Execute(IDataContext context, DelegateExecute nextExecute)
  {
    var notificationPanelHost = context.GetComponent<NotificationPanelHost>();
    var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL);
    // Without an editor in the data context there is nowhere to show the panel.
    if (textControl == null)
      return;
    
    var lifetime = textControl.Lifetime;
    // The panel lasts as long as the editor, and the Close link's callback does nothing.
    notificationPanelHost.AddNotificationPanel(lifetime, textControl,
      new NotificationPanel($"Test notification panel : {ourNumber++}", "TestPanel",
        new[]
        {
          new NotificationPanelCallbackHyperlink(lifetime, "Close", false, () => { })
        }));
  }
}

[ShellComponent]
public class RiderNotificationPopupHost
{
  private readonly RdShellModel myModel;

  public RiderNotificationPopupHost(Lifetime lifetime, RdShellModel model, UserNotifications userNotifications)
  {
    myModel = model;

    // Only additions are shown; removals of notifications are ignored here.
    userNotifications.AllNotifications.AddRemove.Advise(lifetime, args =>
    {
      if (args.IsRemoving)
        return;

      ShowNotification(args.Value);
    });
  }

  private void ShowNotification(INotification notification)
  {
    // Notifications that lack a title or a body are not shown.
    if (notification.Title.IsNullOrEmpty() || notification.Body.IsNullOrEmpty())
      return;

    // Copied once, so the titles sent and the commands later looked up by index share one order.
    var additionalCommands = notification.AdditionalCommands.ToList();
    
    var popupModel = new NotificationPopupModel(
      notification.Title,
      notification.Body,
      notification.Description,
      notification.ExecuteCommandTitle,
      notification.DismissCommandTitle,
      notification.Silent,
      false,
      null,
      additionalCommands
        .Select(it => it.Title)
        .ToList(), ToRd(notification.Severity));
    
    var lifetime = notification.LifetimeDefinition.Lifetime;
    // Starts the popup request on the notification's own lifetime; the frontend's reply is handled
    // in the Advise below.
    var popupModelResult = myModel.ShowNotificationPopup.Start(lifetime, popupModel).Result;
    popupModelResult.Advise(lifetime, result =>
    {
      // Unwrap gives the popup's reply, and each frontend signal is forwarded only if the
      // notification supports that action.
      var unwrapped = result.Unwrap();
      if (notification.CanBeExecuted)
        unwrapped.OnExecute.Advise(lifetime, _ => notification.Executed.Fire());

      if (notification.CanBeDismissed)
        unwrapped.OnDismiss.Advise(lifetime, _ => notification.Dismissed.Fire());
      
      if (!additionalCommands.IsEmpty()) 
        unwrapped.OnAdditionalAction.Advise(lifetime, index => additionalCommands[index].Action());
    });
  }

  public void ShowNotification(Lifetime lifetime, RiderNotification notification)
  {
    // Nothing is sent for a lifetime that has already ended.
    if (lifetime.IsNotAlive)
      return;

    // With an expiration, the popup's lifetime ends after that span, for example five seconds
    // after this call; otherwise it lasts as long as the caller's lifetime.
    var notificationLifetime = notification.ExpirationTimeSpan is { } expirationTimeSpan
      ? lifetime.CreateTerminatedAfter(expirationTimeSpan)
      : lifetime;
    var additionalCommands = notification.AdditionalCommands.ToList();
    // Settings link data goes to the frontend only when the notification carries it.
    var openSettings = notification.OpenSettings is { } settingsAction
      ? new RdOpenSettingsAction(settingsAction.Id, settingsAction.Filter)
      : null;

    var popupModel = new NotificationPopupModel(
      notification.Title,
      notification.Body,
      null,
      null,
      null,
      notification.Silent,
      notification.HasHyperlink,
      openSettings,
      additionalCommands
        .Select(it => it.Title)
        .ToList(), ToRd(notification.Severity));

    var popupModelResult = myModel.ShowNotificationPopup.Start(notificationLifetime, popupModel).Result;
    popupModelResult.Advise(notificationLifetime, result =>
    {
      var unwrapped = result.Unwrap();
      if (notification.HasHyperlink)
        unwrapped.OnHyperLinkClick.Advise(notificationLifetime, _ => notification.OnHyperlinkClick());

      if (!additionalCommands.IsEmpty())
        unwrapped.OnAdditionalAction.Advise(notificationLifetime, index => additionalCommands[index].Action());
    });
  }
  
  /// <summary>
  /// Maps each severity to its Rd counterpart one to one; any other value throws ArgumentException.
  /// </summary>
  private 
    static RdNotificationSeverity ToRd(NotificationSeverity severity) =>
    severity switch {
      NotificationSeverity.INFORMATION => RdNotificationSeverity.INFORMATION,
      NotificationSeverity.WARNING => RdNotificationSeverity.WARNING,
      NotificationSeverity.ERROR => RdNotificationSeverity.ERROR,
      _ => throw new ArgumentException($"Unknown {nameof(severity)}: {severity}")
    };

  
}

public readonly partial struct RiderNotification
{
  public NotificationSeverity Severity { get; }
  [NotNull]
  public string Title { get; }
  [NotNull]
  public string Body { get; }
  /// <summary>
  /// True exactly when a click callback was supplied.
  /// </summary>
  public bool HasHyperlink => OnHyperlinkClick != null;
  [CanBeNull]
  public Action OnHyperlinkClick { get; }
  public bool Silent { get; }
  public TimeSpan? ExpirationTimeSpan { get; }
  public OpenRiderSettingsAction? OpenSettings { get; }
  [NotNull]
  public IReadOnlyList<UserNotificationCommand> AdditionalCommands { get; }

  public static RiderNotification Create(NotificationSeverity severity, [NotNull] string title,
    [NotNull] string body, bool silent = false, TimeSpan? expirationTimeSpan = null,
    OpenRiderSettingsAction? openSettings = null, [CanBeNull] IReadOnlyList<UserNotificationCommand> additionalCommands = null)
  {
    return new RiderNotification(severity, title, body, null, silent, expirationTimeSpan, openSettings, additionalCommands);
  }

  public static RiderNotification CreateWithHyperLink(NotificationSeverity severity, [NotNull] string title,
    [NotNull] string body, [NotNull] string url, Action onHyperlinkClick,
    bool silent = false, TimeSpan? expirationTimeSpan = null, OpenRiderSettingsAction? openSettings = null, 
    [CanBeNull] IReadOnlyList<UserNotificationCommand> additionalCommands = null)
  {
    // The body is a format string whose {0} receives the anchor. For example, body "See {0}" with
    // url "docs" gives "See <a href=''>docs</a>". Any other braces in the body must be escaped, or
    // Format throws.
    var bodyWithHyperLink = string.Format(body, $"<a href=''>{url}</a>");
    return new RiderNotification(severity, title, bodyWithHyperLink, onHyperlinkClick, silent,
      expirationTimeSpan, openSettings, additionalCommands);
  }
}

/// <summary>
/// Names a settings page to open, with an optional filter; ShowNotification copies both into the Rd
/// settings action.
/// </summary>
public readonly struct OpenRiderSettingsAction
{
  [NotNull]
  public string Id { get; }
  [CanBeNull]
  public string Filter { get; }

  public OpenRiderSettingsAction([NotNull] string id, [CanBeNull] string filter = null)
  {
    Id = id;
    Filter = filter;
  }
}

/// <summary>
/// Sends Roslyn user exceptions to the frontend as error popups.
/// </summary>
[ShellComponent]
public class RiderRoslynUserNotifications : RoslynUserNotifications
{
  private readonly RiderNotificationPopupHost myRiderNotificationPopupHost;

  public RiderRoslynUserNotifications(Lifetime lifetime, UserNotifications userNotifications, 
    RiderNotificationPopupHost riderNotificationPopupHost) : base(lifetime, userNotifications)
  {
    myRiderNotificationPopupHost = riderNotificationPopupHost;
  }

  public override void NotifyOnUserException(string title, string body)
  {
    // Shown on the component's lifetime, with no expiration, hyperlink or extra commands.
    myRiderNotificationPopupHost.ShowNotification(MyLifetime, RiderNotification.Create(
      NotificationSeverity.ERROR, title, body));
  }
}
