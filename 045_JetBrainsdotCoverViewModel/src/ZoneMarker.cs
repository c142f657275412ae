/*
 * Declares that components in this namespace require the IDotCoverViewModelZone zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotCover.ViewModel.Interface;

namespace JetBrains.dotCover.ViewModel
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotCoverViewModelZone>
  {
  }
}
