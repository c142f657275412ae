/*
 * Marks the zone of this namespace as requiring the internal dotTrace SDK zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents.InternalContainer
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotTraceSdkInternalZone> { }
}
