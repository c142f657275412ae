/*
 * Zone marker for this namespace requiring both ILanguageJsonNewZone and
 * IMelbeTraHostNetFeatureZone, so its components load only when both zones are active.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Platform.RdFramework.ZoneMarkers;
using JetBrains.MelbeTra.Plugins.Json.Psi;
using JetBrains.MelbeTra.Plugins.Json.Rider;
using JetBrains.RdBackend.Common.Env;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Plugins.Json.Rider
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<ILanguageJsonNewZone>, IRequire<IMelbeTraHostNetFeatureZone>
    {
    }
}
