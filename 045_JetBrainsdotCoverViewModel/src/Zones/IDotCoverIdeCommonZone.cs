using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotCover.ViewModel.Interface;

namespace JetBrains.dotCover.ViewModel.Zones
{
  /// <summary>
  /// The zone of the coverage parts that every IDE shares, on top of the view models.
  /// </summary>
  [ZoneDefinition]
  public interface IDotCoverIdeCommonZone : IZone, IRequire<IDotCoverViewModelZone>
  {
  }
}
