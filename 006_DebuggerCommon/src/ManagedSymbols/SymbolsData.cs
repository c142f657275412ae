using Debugger.Common.Location;
using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>A module's symbol reader with where its symbols were read from and their format.</summary>
  public sealed class SymbolsData
  {
    public SymbolsData([NotNull] IManagedSymbolReader reader, [NotNull] ISymbolsLocation location, SymbolsType type)
    {
      Reader = reader;
      Location = location;
      Type = type;
    }

    [NotNull] public IManagedSymbolReader Reader { get; }
    [NotNull] public ISymbolsLocation Location { get; }
    public SymbolsType Type { get; }
  }
}
