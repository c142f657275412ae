using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotCover.ViewModels.Interface
{
  /// <summary>
  /// The zone of the coverage dialogs' view models.
  /// </summary>
  [ZoneDefinition]
  public interface IDotCoverViewModelZone : IZone
  {
  }
}
