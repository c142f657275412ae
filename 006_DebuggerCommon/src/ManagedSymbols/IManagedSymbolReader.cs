using Debugger.Common.PathResolution;
using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>The symbols of one module (its pdb): the documents of its methods.</summary>
  public interface IManagedSymbolReader
  {
    /// <summary>The format the symbols were read from.</summary>
    SymbolsType SymbolsType { get; }

    /// <summary>The method of the symbols with the token; null when they have none.</summary>
    [CanBeNull] IManagedSymbolMethod GetMethod(uint token);

    /// <summary>The document of the symbols with the URL; null when they have none.</summary>
    [CanBeNull] IManagedSymbolDocument GetDocument([NotNull] ISymbolUrl symbolUrl);

    /// <summary>The document of the symbols at the user's path; null when they have none.</summary>
    [CanBeNull] IManagedSymbolDocument GetDocument([NotNull] IUserDebugPath userPath);
  }
}
