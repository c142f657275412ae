using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.RdBackend.Common.Env;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the IDE backend's features that its plug-ins build on; it comes with the host's
  /// core features, the project model and the IDE's NuGet search.
  /// </summary>
  public interface IRiderBackendFeatureZone : IZone, IRequire<IMelbeTraHostCoreFeatureZone>, IRequire<IProjectModelZone>, IRequire<INuGetSearchZone>
  {
  }
}
