// Stand-in for the vendor platform's RiderApplicationThemingConfig: the IDE's current theme, as the
// backend knows it (light until the IDE says otherwise).
using JetBrains.Application;
using JetBrains.Application.UI.Theming;
using JetBrains.DataFlow;

namespace JetBrains.RdBackend.Common.Features.Themes
{
  [ShellComponent]
  public class RiderApplicationThemingConfig
  {
    public IProperty<Theme> CurrentTheme { get; } = new Property<Theme>("RiderApplicationThemingConfig.CurrentTheme", Theme.Light);
  }
}
