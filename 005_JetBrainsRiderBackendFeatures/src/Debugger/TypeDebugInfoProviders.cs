/*
 * Maps each kind of external symbols to the source providers that serve it. The map is built once,
 * in the constructor, from the two injected providers. GetProviders then returns the providers for
 * a kind, or an empty list for a kind the map lacks, so callers never receive null.
 */
using System.Collections.Generic;
using Debugger.Common;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.ExternalSources.MetadataViewer;
using JetBrains.MelbeTra.ExternalSources.Pdb;
using JetBrains.MelbeTra.Feature.Services.ExternalSource;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [SolutionComponent]
  public class TypeDebugInfoProviders
  {
    /// <summary>
    /// Filled once and never changed afterwards, so lookups need no locking.
    /// </summary>
    [NotNull]
    private readonly Dictionary<ExternalSymbolsType, IReadOnlyCollection<IExternalSourcesProvider>> myMap;

    public TypeDebugInfoProviders([NotNull] PdbExternalSourcesProvider pdbExternalSourcesProvider,
      [NotNull] DecompiledSourcesExternalSourcesProvider decompiledSourceProvider)
    {
      myMap = BuildMap(pdbExternalSourcesProvider, decompiledSourceProvider);
    }

    [NotNull]
    public IReadOnlyCollection<IExternalSourcesProvider> GetProviders(ExternalSymbolsType symbolsType)
    {
      return myMap.TryGetValue(symbolsType, EmptyList<IExternalSourcesProvider>.Instance);
    }

    private static Dictionary<ExternalSymbolsType, IReadOnlyCollection<IExternalSourcesProvider>> BuildMap(
      PdbExternalSourcesProvider pdbExternalSourcesProvider,
      DecompiledSourcesExternalSourcesProvider decompiledSourceProvider)
    {
      var result = new Dictionary<ExternalSymbolsType, IReadOnlyCollection<IExternalSourcesProvider>>()
      {
        {ExternalSymbolsType.Decompile, new[] {decompiledSourceProvider}},
        {ExternalSymbolsType.Pdb, new[] {pdbExternalSourcesProvider}},
        {ExternalSymbolsType.All, new IExternalSourcesProvider[] {pdbExternalSourcesProvider, decompiledSourceProvider}}
      };
      return result;
    }
  }
}
