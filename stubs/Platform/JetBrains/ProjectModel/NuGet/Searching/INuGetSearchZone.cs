// Stand-in for the vendor platform's INuGetSearchZone: the zone of the IDE's NuGet package search.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.ProjectModel.NuGet.Searching
{
  public interface INuGetSearchZone : IZone
  {
  }
}
