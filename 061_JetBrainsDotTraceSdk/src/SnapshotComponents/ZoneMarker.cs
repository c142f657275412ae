/*
 * Marks the SnapshotComponents namespace so its parts load only when the dotTrace SDK, dotTrace,
 * snapshot-features and local-side zones are all active.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.DotTrace.Dal.Interface;
using JetBrains.DotTrace.Common.DalInterface.Zones;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.Util;
using JetBrains.Profiler.Snapshot;


namespace JetBrains.DotTrace.Sdk.SnapshotComponents
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotTraceSdkZone>, IRequire<IDotTraceZone>, IRequire<ISnapshotFeaturesZone>, IRequire<ILocalSideZone>
  {
  }
}
