// Stand-in for the vendor platform's ISessionStatusFactory: the statuses of the previewer's model that
// the XAML previewer's host gives a session it cannot show, or that fails or reloads.
using JetBrains.Rider.XamlPreviewer.Model;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions.Statuses
{
  public interface ISessionStatusFactory
  {
    NotSupportedStatus GetStatusForNotSupportedProject();
    DisabledInSettingsStatus GetDisabledInSettingsUnsupportedStatus();
    ErrorSessionStatus GetErrorSessionStatus(string mainMessage);
    ReloadingPreviewStatus GetReloadingPreviewStatus();
  }
}
