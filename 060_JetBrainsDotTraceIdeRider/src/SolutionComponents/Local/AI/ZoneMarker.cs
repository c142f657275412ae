/*
 * Marks this namespace's components as requiring the dotTrace SDK zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DotTrace.Sdk;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotTraceSdkZone>
  {
  }
}
