// Stand-in for the vendor platform's IPlatformsProvider: one source of compile platforms.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Platforms
{
  public interface IPlatformsProvider
  {
    int Priority { get; }
    bool ImmutableAssembliesInFileSystem { get; }
    IReadOnlyList<CompilePlatform> GetPlatforms();
  }
}
