using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Common.SubsystemsManagement;
using JetBrains.Common.Timeline.Framework.Interface;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.dotMemory.Shell;
using JetBrains.Profiler.ProfilingSessions;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin
{
  /// <summary>
  /// Turns on, in the IDE's backend, the profilers' zones that this plug-in's components run in:
  /// both profilers on this (the local) side, their subsystems and the timeline framework.
  /// </summary>
  [ZoneActivator]
  [ZoneMarker]
  public class ZonesActivator : IActivate<IDotTraceZone>, IActivate<IDotMemoryZone>, IActivate<ILocalSideZone>,
    IActivate<ISubsystemsManagementZone>, IActivate<ITimelineFrameworkZone>, IActivate<IPerformanceSnapshotManagementZone>,
    IActivate<JetBrains.Common.Util.Shell.IViewerOpenerZone>,
    IRequire<IRiderFeatureEnvironmentZone>
  {
  }
}
