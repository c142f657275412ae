// Stand-in for the vendor platform's INuGetConfig: the NuGet configuration of the solution (its
// package sources, settings and package folders).
using NuGet.Configuration;
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.Configs
{
  public interface INuGetConfig
  {
    NuGetFeed[] AllFeeds { get; }
    NuGetFeed[] EnabledFeeds { get; }
    ISettings NativeSettings { get; }
    ISourceRepositoryProvider RepositoryProvider { get; }
    NuGetPathContext GetPathContextSafe();
  }
}
