/*
 * Shows a popup when a source-link download is unauthorized. The popup offers a link to the URI, a
 * settings shortcut and an Authenticate command. A local flag, shared by all the callbacks,
 * records whether the user reacted. A delayed task reports NoReaction to statistics if the flag is
 * still false once ExpirationTimeout passes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Notifications;
using JetBrains.Application.Parts;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.Util.Extentions;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Pdb;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Notifications;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Symbols.SourceLinks;
using JetBrains.Threading;
using JetBrains.Threading.Synchronization;

namespace JetBrains.Rider.Backend.Features.SourceLink
{
  [ShellComponent(Instantiation.ReadonlyDemandAnyThreadSafe)]
  public class RiderSourceLinkNotifications : DefaultSourceLinkNotifications
  {
    private readonly RiderNotificationPopupHost myPopupHost;

    public RiderSourceLinkNotifications(
      Lifetime lifetime,
      RiderNotificationPopupHost popupHost,
      ISourceLinkCredentialManager sourceLinkCredentialManager,
      UserNotifications userNotifications,
      IPrivateSourceLinkStatistics statistics)
      : base(lifetime, sourceLinkCredentialManager, userNotifications, statistics)
    {
      myPopupHost = popupHost;
    }

    public override void NotifyUnauthorized(Uri uri, HttpStatusCode? statusCode)
    {
      // NextLifetime comes from the base class. A lifetime that is already dead means no popup is
      // shown.
      var lifetime = NextLifetime();

      if (lifetime.IsNotAlive)
        return;

      // The link, authenticate and timer closures all share this flag.
      bool hasReaction = false;

      myPopupHost.ShowNotification(lifetime, RiderNotification.CreateWithHyperLink(
        NotificationSeverity.INFORMATION,
        Strings.RiderSourceLinkNotifications_Title_Text,
        $"{Strings.RiderSourceLinkNotifications_CannotDownloadSource_Text}: {{0}}. {(!statusCode.HasValue ? "" : $"{statusCode} ({(int)statusCode.Value})")}",
        GetShortName(uri),
        () =>
        {
          hasReaction = true;
          OpensUriEx.Open(uri);
        },
        openSettings: new OpenRiderSettingsAction("SymbolServersPageId", JetBrains.MelbeTra.ExternalSources.Resources.Strings.EnablePrivateSourceLinkSupport_BoolOption_Text), 
        additionalCommands:  new List<UserNotificationCommand> { new UserNotificationCommand(Strings.Authenticate_Caption,
          () =>
          {
            // Authorization runs fire-and-forget, so the click handler returns at once.
            TaskEx.NoAwait(AuthorizeAsync());
          })}));

      // Task.Delay is bound to the lifetime. If the lifetime ends first, the delay is cancelled
      // and NoReaction is never recorded.
      TaskEx.NoAwait(ShellLifetimes.StartMainReadAsync(lifetime, async () =>
      {
        await Task.Delay(ExpirationTimeout, lifetime);
        if (!hasReaction)
          Statistics.NoReaction();
      }));

      async Task AuthorizeAsync()
      {
        // Any authenticate attempt counts as a reaction, even if it fails.
        hasReaction = true;
        var result = await SourceLinkCredentialManager.AskAuthorizationTokenAsync(lifetime, uri);
        // Only an OK status records success and closes the current notification's lifetime.
        if(result is {Status: HttpStatusCode.OK})
        {
          Statistics.Authorized();
          TerminateCurrentIfAlive(lifetime);
        }
      }
    }
  }
}
