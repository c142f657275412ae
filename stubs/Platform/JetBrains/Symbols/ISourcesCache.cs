// Stand-in for the vendor platform's ISourcesCache: a cache of sources that symbol files point to
// (source servers, source links), with its folder.
using JetBrains.Util;

namespace JetBrains.Symbols
{
  public interface ISourcesCache
  {
    FileSystemPath PrimaryCacheDir { get; }
  }
}
