// Stand-in for the vendor platform's cache of decompiled sources, in the solution's cache folder
// (the decompiler is not here, so nothing is written to it).
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Caches;

namespace JetBrains.MelbeTra.Feature.Services.ExternalSources.Core
{
  [SolutionComponent]
  public class NavigationDecompilationCache : INavigationDecompilationCache
  {
    public NavigationDecompilationCache(ISolutionCaches caches) { CacheStructure = new DecompilationCacheStructure(caches.GetCacheFolder().Combine("DecompilerCache")); }

    public DecompilationCacheStructure CacheStructure { get; }
  }
}
