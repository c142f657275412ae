/*
 * Marks this namespace's components as requiring the internal visibility zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SolutionBuilder
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IInternalVisibilityZone>
  {
  }
}
