// Stand-in for the vendor platform's IIlViewerZone: the zone of the viewer of a member's IL code.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.ExternalSources.ILViewer
{
  public interface IIlViewerZone : IZone
  {
  }
}
