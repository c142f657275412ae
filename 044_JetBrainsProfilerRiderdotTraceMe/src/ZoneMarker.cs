/*
 * Declares the product zones this plugin's components depend on; the ZoneMarker attribute ties the
 * zones listed below to this namespace.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.SubsystemsManagement;
using JetBrains.Common.Timeline.Framework.Interface;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.dotMemory.Shell;
using JetBrains.Profiler.ProfilingSessions;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin
{
  /// <summary>
  /// Each IRequire names one zone, and all ten must be present for the components under this
  /// namespace to be loaded.
  /// </summary>
  [ZoneMarker]
  public class ZoneMarker
    : IRequire<ISubsystemsManagementZone>,
      IRequire<IProjectModelZone>,
      IRequire<IRiderModelZone>,
      IRequire<IDotTraceZone>,
      IRequire<IRiderFeatureZone>,
      IRequire<IRiderProductEnvironmentZone>,
      IRequire<ITimelineFrameworkZone>,
      IRequire<IPerformanceSnapshotManagementZone>,
      IRequire<ILocalSideZone>,
      IRequire<IDotMemoryZone>
  {
  }
}
