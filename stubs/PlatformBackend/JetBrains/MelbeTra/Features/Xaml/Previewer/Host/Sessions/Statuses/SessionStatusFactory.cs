// Stand-in for the vendor platform's session status factory: creates the previewer model's statuses
// with their messages.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Rider.XamlPreviewer.Model;
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions.Statuses
{
  [ShellComponent]
  [ZoneMarker(typeof(XamlPreviewerZone))]
  public class SessionStatusFactory : ISessionStatusFactory
  {
    public NotSupportedStatus GetStatusForNotSupportedProject() =>
      new DefaultNotSupportedStatus("Preview is not supported for this project", new List<string>(), "NotSupportedProject");

    public DisabledInSettingsStatus GetDisabledInSettingsUnsupportedStatus() =>
      new DisabledInSettingsStatus("Preview is disabled in settings", new List<string>(), "DisabledInSettings");

    public ErrorSessionStatus GetErrorSessionStatus(string mainMessage) => new ErrorSessionStatus(mainMessage, new List<string>());

    public ReloadingPreviewStatus GetReloadingPreviewStatus() => new ReloadingPreviewStatus();
  }
}
