using System;
using System.IO;
using JetBrains.Application.Notifications;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class NotificationsTests
{
  // An exception of the compiler platform's code in the backend reaches the user as the IDE's error
  // popup.
  [Fact]
  public void TheIdeShowsAnErrorPopupOfTheCompilerPlatformsException()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    NotificationPopupModel shown = null;
    scheduler.Queue(() => ((RdCall<NotificationPopupModel, NotificationPopupResultModel>)new RdShellModel(lifetime, protocol).ShowNotificationPopup)
      .SetSync(popup => { shown = popup; return new NotificationPopupResultModel(); }));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    container.GetComponent<RoslynUserNotifications>().NotifyOnUserException("An analyzer failed", "It threw");
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => shown == null, TimeSpan.FromSeconds(30));
    Assert.Equal("An analyzer failed", shown.Title);
    Assert.Equal("It threw", shown.Body);
    Assert.Equal(RdNotificationSeverity.ERROR, shown.Severity);
  }
}
