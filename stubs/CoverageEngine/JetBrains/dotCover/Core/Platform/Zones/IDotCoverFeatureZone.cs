// Stand-in for the coverage core's zone of the coverage features, which every coverage part
// requires.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotCover.Core.Platform.Zones
{
  [ZoneDefinition]
  public interface IDotCoverFeatureZone : IZone
  {
  }
}
