// Stand-in for the vendor platform's symbols downloader: a plain HTTP GET of the file.
using System;
using System.IO;
using System.Net.Http;
using JetBrains.Application;
using JetBrains.Util;

namespace JetBrains.Symbols
{
  [ShellComponent]
  public class SymbolsDownloader : ISymbolsDownloader
  {
    private static readonly HttpClient ourClient = new HttpClient();

    public bool Download(string url, FileSystemPath target)
    {
      try
      {
        using var response = ourClient.GetAsync(url).GetAwaiter().GetResult();
        if (!response.IsSuccessStatusCode)
          return false;
        Directory.CreateDirectory(Path.GetDirectoryName(target.FullPath)!);
        File.WriteAllBytes(target.FullPath, response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
        return true;
      }
      catch (Exception e) when (e is HttpRequestException or IOException or InvalidOperationException or UriFormatException)
      {
        return false;
      }
    }
  }
}
