/*
 * Declares that this zone requires the dotCover view-model zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotCover.ViewModels.Interface
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotCoverViewModelZone>
  {
  }
}
