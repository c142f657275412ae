// Stand-in for the vendor platform's IProjectModelZone: the zone of the project model.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.ProjectModel
{
  public interface IProjectModelZone : IZone
  {
  }
}
