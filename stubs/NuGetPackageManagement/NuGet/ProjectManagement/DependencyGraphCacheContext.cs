// Stand-in for the restore engine's DependencyGraphCacheContext: what a restore of the dependency graph
// reads its NuGet settings from.
using NuGet.Configuration;

namespace NuGet.ProjectManagement
{
  public class DependencyGraphCacheContext
  {
    public DependencyGraphCacheContext(ISettings settings)
    {
      Settings = settings;
    }

    public ISettings Settings { get; }
  }
}
