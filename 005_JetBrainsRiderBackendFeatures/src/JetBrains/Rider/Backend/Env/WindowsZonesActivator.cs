/*
 * Declarative activator with no code: with both the Rider feature environment zone and the Windows
 * NT host zone required, it activates the WinForms designer and XAML previewer zones.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Rider.Backend.Env;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host;

namespace JetBrains.Rider.Backend.Env
{
  [ZoneActivator]
  [ZoneMarker]
  public class WindowsZonesActivator : IRequire<IRiderFeatureEnvironmentZone>, IRequire<IWindowsNtHostZone>,
    IActivate<WinFormsDesignerZone>, IActivate<XamlPreviewerZone>
  {
  }
}
