using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.DotTrace.Sdk;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.DotTrace.Ide.Rider
{
  /// <summary>
  /// Turns on, in the IDE's backend where the performance profiler runs, the zone of the SDK that
  /// the AI tools over snapshots (<c>SolutionComponents/Local/AI/</c>) run in.
  /// </summary>
  [ZoneActivator]
  public class SdkZoneActivator : IActivate<IDotTraceSdkZone>, IRequire<IDotTraceZone>, IRequire<IRiderFeatureEnvironmentZone>
  {
  }
}
