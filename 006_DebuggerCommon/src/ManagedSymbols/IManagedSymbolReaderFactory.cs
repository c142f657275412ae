using Debugger.Common.SymReaders;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>Makes the symbol readers of modules: from the pdbs found for an assembly, or from a given pdb.</summary>
  public interface IManagedSymbolReaderFactory
  {
    OneOf<SymbolsData, SymbolsLoadingFailureReason> CreateManagedSymbolReaderForAssembly(Lifetime lifetime, [NotNull] FileSystemPath assemblyPath,
      DebugSymbolsKind symbolsKind, [NotNull] IMetadataImportHolder metadataImportHolder);

    OneOf<SymbolsData, SymbolsLoadingFailureReason> CreateManagedSymbolReader(Lifetime lifetime, [NotNull] SymbolsInfo symbolsInfo,
      [NotNull] IMetadataImportHolder metadataImportHolder);
  }
}
