/*
 * Marks the zone of this namespace as requiring both the dotTrace SDK zone and the dotTrace zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
#nullable disable

namespace JetBrains.DotTrace.Sdk.SdkComponents
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotTraceSdkZone>, IRequire<IDotTraceZone> { }
}
