/*
 * Marks the zone of this namespace as requiring both the performance snapshot zone and the
 * subsystems management zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.SubsystemsManagement;
using JetBrains.DotTrace.DalInterface.Zones;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents.Performance
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<IPerformanceSnapshotZone>, IRequire<ISubsystemsManagementZone> { }
}
