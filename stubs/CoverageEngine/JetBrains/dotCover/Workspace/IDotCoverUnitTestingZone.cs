// Stand-in for the coverage core's zone of the coverage of unit tests run in the IDE.
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotCover.Core.Platform.Zones;

namespace JetBrains.dotCover.Workspace
{
  [ZoneDefinition]
  public interface IDotCoverUnitTestingZone : IZone, IRequire<IDotCoverFeatureZone>
  {
  }
}
