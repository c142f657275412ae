// Stand-in for the vendor platform's PdbExternalSourcesProvider: finds the symbols file of an
// assembly of the model: the first that the symbols providers give (by their priority, the lowest
// first), else the one that the assembly's debug directory names (its CodeView entry) or, where
// that is not on this machine, the one of the same name beside the assembly. It downloads nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.PortableExecutable;
using JetBrains.Application.Progress;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Symbols.Providers;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.Pdb
{
  [SolutionComponent]
  public class PdbExternalSourcesProvider : JetBrains.MelbeTra.Feature.Services.ExternalSource.IExternalSourcesProvider
  {
    private readonly IReadOnlyList<ISymbolsProvider> mySymbolsProviders;

    public PdbExternalSourcesProvider(IEnumerable<ISymbolsProvider> symbolsProviders) =>
      mySymbolsProviders = symbolsProviders.OrderBy(provider => provider.Priority).ToList();

    public PdbInformation GetPdbInformationForAssembly(IAssembly assembly, ITaskExecutor executor)
    {
      var file = assembly.Location?.AssemblyPhysicalPath?.FullPath;
      if (string.IsNullOrEmpty(file) || !File.Exists(file)) return null;
      var assemblyInfo = new DebugAssemblyInfo(FileSystemPath.Parse(file));
      var provided = mySymbolsProviders.SelectMany(provider => provider.GetPdbFiles(assemblyInfo)).FirstOrDefault(pdb => pdb.ExistsFile);
      if (provided != null) return new PdbInformation(provided);
      string named = null;
      try
      {
        using var stream = File.OpenRead(file);
        using var pe = new PEReader(stream);
        var codeView = pe.ReadDebugDirectory().FirstOrDefault(entry => entry.Type == DebugDirectoryEntryType.CodeView);
        if (codeView.Type == DebugDirectoryEntryType.CodeView) named = pe.ReadCodeViewDebugDirectoryData(codeView).Path;
      }
      catch (Exception e) when (e is IOException or BadImageFormatException)
      {
        return null;
      }
      var candidates = new[] { named, Path.ChangeExtension(file, ".pdb"), named == null ? null : Path.Combine(Path.GetDirectoryName(file)!, Path.GetFileName(named)) };
      var found = candidates.FirstOrDefault(path => path != null && Path.IsPathRooted(path) && File.Exists(path));
      return found == null ? null : new PdbInformation(FileSystemPath.Parse(found));
    }
  }
}
