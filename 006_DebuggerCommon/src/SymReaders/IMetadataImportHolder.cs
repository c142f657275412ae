using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using JetBrains.Lifetimes;

namespace Debugger.Common.SymReaders
{
  /// <summary>A module's metadata import (the runtime's IMetaDataImport object), alive while its lifetime is.</summary>
  public interface IMetadataImportHolder : ISymbolModuleInfo
  {
    Lifetime Lifetime { get; }
    [CanBeNull] object MetadataImport { get; }
  }
}
