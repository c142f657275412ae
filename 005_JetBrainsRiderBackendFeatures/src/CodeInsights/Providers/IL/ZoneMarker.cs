/*
 * Makes components in this namespace require the IL viewer zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.ExternalSources.ILViewer;

namespace JetBrains.Rider.Backend.Features.CodeInsights.Providers.IL
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IIlViewerZone>;
}
