/*
 * Collects pdb candidates in order: first every CodeView path written in the assembly's debug
 * directory, then the same path with a .pdb extension. It keeps only full paths to files that
 * exist, without case-sensitive duplicates. It returns them as file symbol locations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.PortableExecutable;
using Debugger.Common.Location;
using Debugger.Common.Location.Utils;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>Finds the pdbs of an assembly: the one its debug directory names, then the one beside it.</summary>
  public static class PdbSearcher
  {
    [NotNull, ItemNotNull]
    public static IEnumerable<ISymbolsLocation> FindPdbsForAssembly([NotNull] FileSystemPath assemblyPath)
    {
      var candidates = new List<string>();
      try
      {
        using var peReader = new PEReader(File.OpenRead(assemblyPath.FullPath));
        // An assembly can carry several CodeView entries; each one names a pdb path as it was at
        // build time.
        foreach (var entry in peReader.ReadDebugDirectory().Where(x => x.Type == DebugDirectoryEntryType.CodeView))
          candidates.Add(peReader.ReadCodeViewDebugDirectoryData(entry).Path);
      }
      catch (Exception e) when (e is BadImageFormatException or IOException or UnauthorizedAccessException)
      {
      }
      candidates.Add(Path.ChangeExtension(assemblyPath.FullPath, ".pdb"));
      // Relative paths are dropped, and when the recorded path is the sibling pdb itself only the
      // first copy is kept. ToList checks the file system now, not when the result is enumerated.
      return candidates.Where(x => Path.IsPathFullyQualified(x) && File.Exists(x)).Distinct(StringComparer.OrdinalIgnoreCase)
        .Select(x => FileSystemPath.Parse(x).ToSymbolsLocation()).ToList();
    }
  }
}
