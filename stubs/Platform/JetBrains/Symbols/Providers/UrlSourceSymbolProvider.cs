// Stand-in for the vendor platform's UrlSourceSymbolProvider: symbols of an assembly from symbol
// servers, kept as <name>.pdb/<guid><age>/<name>.pdb below each source's folder, as the servers lay
// them out.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.PortableExecutable;
using JetBrains.Application.Progress;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Symbols.SymbolsCache;
using JetBrains.Util;

namespace JetBrains.Symbols.Providers
{
  public abstract class UrlSourceSymbolProvider : ISymbolsProvider
  {
    private readonly SymbolSourceSymbolsCache myCache;
    private readonly ISymbolsDownloader myDownloader;

    protected UrlSourceSymbolProvider(SymbolSourceSymbolsCache cache, ISymbolsDownloader downloader)
    {
      myCache = cache;
      myDownloader = downloader;
    }

    protected FileSystemPath CacheDirectory => myCache.Location;

    public virtual int Priority => 0;

    public abstract IEnumerable<SymbolsSource> SymbolsSources { get; }

    protected abstract bool IsApplicable(IDebugAssemblyInfo assemblyInfo);

    public ICollection<FileSystemPath> GetPdbFiles(IDebugAssemblyInfo assemblyInfo)
    {
      var key = IsApplicable(assemblyInfo) ? GetServerKey(assemblyInfo.AssemblyFile) : null;
      return key == null ? new List<FileSystemPath>()
        : SymbolsSources.Select(source => source.CacheDirectory.Combine(key)).Where(path => path.ExistsFile).ToList();
    }

    public bool DownloadPdbFile(IDebugAssemblyInfo assemblyInfo, IProgressIndicator progress)
    {
      var key = IsApplicable(assemblyInfo) ? GetServerKey(assemblyInfo.AssemblyFile) : null;
      return key != null && SymbolsSources.Any(source =>
        !progress.IsCanceled && myDownloader.Download(source.Url.TrimEnd('/') + "/" + key, source.CacheDirectory.Combine(key)));
    }

    // The pdb named by the assembly's CodeView entry, under its guid and age (none for a portable pdb).
    private static string GetServerKey(FileSystemPath assemblyFile)
    {
      try
      {
        using var reader = new PEReader(File.OpenRead(assemblyFile.FullPath));
        var entry = reader.ReadDebugDirectory().FirstOrDefault(e => e.Type == DebugDirectoryEntryType.CodeView);
        if (entry.Type != DebugDirectoryEntryType.CodeView)
          return null;
        var codeView = reader.ReadCodeViewDebugDirectoryData(entry);
        var name = Path.GetFileName(codeView.Path);
        var age = entry.IsPortableCodeView ? "FFFFFFFF" : codeView.Age.ToString("X");
        return name + "/" + codeView.Guid.ToString("N").ToUpperInvariant() + age + "/" + name;
      }
      catch (System.Exception e) when (e is IOException or System.BadImageFormatException)
      {
        return null;
      }
    }
  }
}
