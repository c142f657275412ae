using Debugger.Common.Location;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>A pdb to read, with the module it belongs to and the kind of symbols the module was built with.</summary>
  public sealed class SymbolsInfo
  {
    public SymbolsInfo([NotNull] ISymbolsLocation symbolsLocation, [NotNull] AssemblyLocation assemblyLocation, DebugSymbolsKind symbolsKind)
    {
      SymbolsLocation = symbolsLocation;
      AssemblyLocation = assemblyLocation;
      SymbolsKind = symbolsKind;
    }

    [NotNull] public ISymbolsLocation SymbolsLocation { get; }
    [NotNull] public AssemblyLocation AssemblyLocation { get; }
    public DebugSymbolsKind SymbolsKind { get; }
  }
}
