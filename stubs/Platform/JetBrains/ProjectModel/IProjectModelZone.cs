// Stand-in for the vendor platform's project-model zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.ProjectModel
{
  [ZoneDefinition]
  public interface IProjectModelZone : IZone
  {
  }
}
