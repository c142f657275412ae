// Stand-in for the vendor platform's XamlPreviewerZone: the zone of the XAML previewer's host in the
// backend (Windows only).
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host
{
  public interface XamlPreviewerZone : IZone
  {
  }
}
