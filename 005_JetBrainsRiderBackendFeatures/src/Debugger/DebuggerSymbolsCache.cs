/*
 * Keeps a persistent, shell-wide map from an assembly's name and PDB signature to the path of the
 * matching PDB file. `Add` reads the PDB's debug info and stores its path under that key.
 * `GetPathToPdb` builds the same key from a caller-supplied signature and looks it up. The backing
 * map is opened lazily on first use and is fronted by a small in-memory cache.
 */
using System;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.PersistentMap;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Metadata.Utils.PE.Directories;
using JetBrains.Util;
using JetBrains.Util.Caches;
using JetBrains.Util.PersistentMap;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class DebuggerSymbolsCache : IDebuggerSymbolsCache
  {
    /// <summary>
    /// The map is created at most once, even under concurrent first access, because of
    /// `ExecutionAndPublication`.
    /// </summary>
    [NotNull] private readonly Lazy<OptimizedPersistentSortedMap<string, FileSystemPath>> myLazyMap;

    private OptimizedPersistentSortedMap<string, FileSystemPath> Map => myLazyMap.Value;

    public DebuggerSymbolsCache(Lifetime lifetime, [NotNull] ShellCaches shellCaches)
    {
      myLazyMap = CreateMap(lifetime, shellCaches);
    }

    /// <summary>
    /// Silently ignores PDBs whose debug info cannot be read or whose type yields no signature; a
    /// later `Add` with the same key overwrites the stored path.
    /// </summary>
    public void Add(FileSystemPath assemblyFile, FileSystemPath pdbPath)
    {
      var debugInfo = PdbUtils.TryGetPdbDebugInfo(pdbPath);
      if (debugInfo == null)
        return;

      var pdbSignature = GetPdbSignature(debugInfo);
      if (pdbSignature == null)
        return;

      Map[CreateKey(assemblyFile.NameWithoutExtension, pdbSignature)] = pdbPath;
    }

    public FileSystemPath GetPathToPdb(FileSystemPath assemblyFile, string pdbSignature)
    {
      var keyName = CreateKey(assemblyFile.NameWithoutExtension, pdbSignature);
      // The lookup depends on the caller's signature string matching the format produced by
      // `GeneratePdbSignatureString`.
      return Map.TryGetValue(keyName);
    }

    [NotNull]
    private static string CreateKey([NotNull] string assemblyName, [NotNull] string pdbSignature)
    {
      // The assembly name is lower-cased, while the signature is kept as given. For example,
      // "MyLib" with signature S gives "mylib|S", so "MyLib.dll" and "mylib.exe" share one key.
      return $"{assemblyName.ToLowerInvariant()}|{pdbSignature}";
    }

    private static string GetPdbSignature([NotNull] DebugInfo debugInfo)
    {
      // Only Windows and Portable PDBs produce a signature; any other type returns null, and `Add`
      // then skips the file.
      return debugInfo.Type switch
      {
        DebugInfoType.Windows or DebugInfoType.Portable => PdbUtils.GeneratePdbSignatureString(debugInfo),
        _ => null,
      };
    }

    [NotNull]
    private static Lazy<OptimizedPersistentSortedMap<string, FileSystemPath>> CreateMap(Lifetime lifetime, [NotNull] ShellCaches shellCaches)
    {
      return new Lazy<OptimizedPersistentSortedMap<string, FileSystemPath>>(() =>
      {
        var keyMarshaller = UnsafeMarshallers.UnicodeStringMarshaller;
        var valueMarshaller = UnsafeMarshallers.FileSystemPathCorrectCaseMarshaller;

        var innerMap = shellCaches.Db.GetMap("RiderDebuggerSymbols", keyMarshaller, valueMarshaller, true);

        return new OptimizedPersistentSortedMap<string, FileSystemPath>(lifetime, innerMap)
        {
          Cache = new DirectMappedCache<string, FileSystemPath>(16)
        };
      }, LazyThreadSafetyMode.ExecutionAndPublication);
    }
  }
}
