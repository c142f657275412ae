// Stand-in for the vendor platform's ISymbolsDownloader: fetches a file from a symbol server.
using JetBrains.Util;

namespace JetBrains.Symbols
{
  public interface ISymbolsDownloader
  {
    /// <summary>False when the server has no such file or can't be reached.</summary>
    bool Download(string url, FileSystemPath target);
  }
}
