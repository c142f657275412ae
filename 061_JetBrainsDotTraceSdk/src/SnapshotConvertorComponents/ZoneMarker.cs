/*
 * Marks the SnapshotConvertorComponents namespace so its parts load only when the dotTrace,
 * dotTrace SDK and local-side zones are active.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.Util;
using JetBrains.DotTrace.Dal.Interface;
using JetBrains.Profiler.Snapshot;


namespace JetBrains.DotTrace.Sdk.SnapshotConvertorComponents
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotTraceZone>, IRequire<IDotTraceSdkZone>, IRequire<ILocalSideZone>
  {
  }
}
