/*
 * Ties this namespace's components to the IL viewer zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.ExternalSources.ILViewer;

namespace JetBrains.Rider.Backend.Features.IlViewer;

[ZoneMarker]
public class ZoneMarker : IRequire<IIlViewerZone>
{
}
