/*
 * Marks this assembly's components as requiring the dotCover feature zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotCover.Core.Platform.Zones;

namespace JetBrains.dotCover.ProfilerLauncher
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotCoverFeatureZone>
  {
  }
}
