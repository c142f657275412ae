// Stand-in for the vendor platform's SymbolsSource: a symbol server's address and the folder where
// the symbols downloaded from it are kept.
using JetBrains.Util;

namespace JetBrains.Symbols
{
  public sealed class SymbolsSource
  {
    public SymbolsSource(string url, FileSystemPath cacheDirectory)
    {
      Url = url;
      CacheDirectory = cacheDirectory;
    }

    public string Url { get; }
    public FileSystemPath CacheDirectory { get; }
  }
}
