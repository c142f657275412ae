/*
 * Components in this namespace require the Rider feature zone; the other imported namespaces add
 * no requirement to this marker.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;
using JetBrains.MelbeTra.Feature.Services.Xaml;
using JetBrains.MelbeTra.Intentions;
using JetBrains.MelbeTra.Psi.Xml;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<IRiderFeatureZone>
  {
  }
}
