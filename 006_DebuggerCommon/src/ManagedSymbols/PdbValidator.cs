using System;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Debugger.Common.Location;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils.PE.Directories;
using JetBrains.Util;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>
  /// Checks that a pdb belongs to its assembly: a portable pdb's id (guid and stamp) is one of those the assembly's
  /// CodeView entries name. A Windows pdb keeps its id in its MSF streams, which the native reader checks when it
  /// opens the pdb against the module's metadata.
  /// </summary>
  public class PdbValidator
  {
    [NotNull] private readonly IFileExistenceCache myFileExistenceCache;

    public PdbValidator([NotNull] IFileExistenceCache fileExistenceCache) => myFileExistenceCache = fileExistenceCache;

    public SymbolsValidationResult Validate([NotNull] ISymbolsLocation symbolsLocation, [NotNull] AssemblyLocation assemblyLocation)
    {
      var assemblyPath = assemblyLocation.AssemblyPhysicalPath?.FullPath;
      if (string.IsNullOrEmpty(assemblyPath) || myFileExistenceCache.Exists(FileSystemPath.Parse(assemblyPath)) != FileSystemPath.Existence.File)
        return SymbolsValidationResult.AssemblyNotFound;
      try
      {
        using var pdb = symbolsLocation.OpenForReading();
        if (!PdbUtils.TryGetPdbType(pdb, out var type)) return SymbolsValidationResult.Mismatch;
        if (type == DebugInfoType.IMAGE_DEBUG_TYPE_CODEVIEW) return SymbolsValidationResult.Success;
        pdb.Seek(0, SeekOrigin.Begin);
        using var provider = MetadataReaderProvider.FromPortablePdbStream(pdb, MetadataStreamOptions.LeaveOpen);
        var id = new BlobContentId(provider.GetMetadataReader().DebugMetadataHeader!.Id);
        using var peReader = new PEReader(File.OpenRead(assemblyPath));
        return peReader.ReadDebugDirectory().Any(x => x.Type == DebugDirectoryEntryType.CodeView
                                                      && peReader.ReadCodeViewDebugDirectoryData(x).Guid == id.Guid && x.Stamp == id.Stamp)
          ? SymbolsValidationResult.Success
          : SymbolsValidationResult.Mismatch;
      }
      catch (Exception e) when (e is FileNotFoundException or DirectoryNotFoundException)
      {
        return SymbolsValidationResult.SymbolsNotFound;
      }
      catch (Exception e) when (e is BadImageFormatException or IOException)
      {
        return SymbolsValidationResult.Mismatch;
      }
    }
  }
}
