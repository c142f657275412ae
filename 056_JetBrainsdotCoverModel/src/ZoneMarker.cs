/*
 * Declares that code in this namespace requires the IDotCoverModelZone zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotCover.Model.Interface;

namespace JetBrains.dotCover.Model
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotCoverModelZone>
  {
  }
}
