using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Threading.Tasks;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Debugger.Common.Utils
{
  /// <summary>Reads the documents that symbol files (portable pdbs) record.</summary>
  public static class ManagedSymbolReaderUtil
  {
    /// <summary>Whether the symbols were read from a pdb (Windows or portable), not an mdb.</summary>
    public static bool IsPdb([NotNull] IManagedSymbolReader reader) => reader.SymbolsType is SymbolsType.Windows or SymbolsType.Portable;

    public static bool IsPortable([NotNull] IManagedSymbolReader reader) => reader.SymbolsType == SymbolsType.Portable;

    /// <summary>The document paths of all portable pdbs of the folder (not its subfolders); other files are skipped.</summary>
    [NotNull]
    public static IEnumerable<ISymbolUrl> GetAllSymbolUrlsForDirectory([NotNull] FileSystemPath directory) =>
      GetAllDocumentNames(directory).Select(url => (ISymbolUrl)new SymbolUrl(url)).ToList();

    /// <summary>The document paths of all portable pdbs of the folder, read on the thread pool.</summary>
    [NotNull]
    public static Task<IEnumerable<string>> GetAllDocumentNamesForDirectoryAsync([NotNull] FileSystemPath directory) =>
      Task.Run(() => (IEnumerable<string>)GetAllDocumentNames(directory).ToList());

    private static IEnumerable<string> GetAllDocumentNames(FileSystemPath directory)
    {
      if (!directory.ExistsDirectory)
        yield break;
      foreach (var pdb in Directory.EnumerateFiles(directory.FullPath, "*.pdb"))
      {
        foreach (var name in TryReadDocumentNames(pdb))
          yield return name;
      }
    }

    private static IReadOnlyList<string> TryReadDocumentNames(string pdbPath)
    {
      try
      {
        using var stream = File.OpenRead(pdbPath);
        using var provider = MetadataReaderProvider.FromPortablePdbStream(stream);
        var reader = provider.GetMetadataReader();
        return reader.Documents.Select(handle => reader.GetString(reader.GetDocument(handle).Name)).ToList();
      }
      catch (Exception e) when (e is BadImageFormatException or IOException or UnauthorizedAccessException)
      {
        // A Windows pdb or an unreadable file gives no documents.
        return Array.Empty<string>();
      }
    }
  }
}
