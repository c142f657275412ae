// Stand-in for the vendor platform's INavigationDecompilationCache: where the sources decompiled for
// navigation are kept.
namespace JetBrains.MelbeTra.Feature.Services.ExternalSources.Core
{
  public interface INavigationDecompilationCache
  {
    DecompilationCacheStructure CacheStructure { get; }
  }

  public sealed class DecompilationCacheStructure
  {
    public DecompilationCacheStructure(JetBrains.Util.FileSystemPath cacheDirectory) { CacheDirectory = cacheDirectory; }
    public JetBrains.Util.FileSystemPath CacheDirectory { get; }
  }
}
