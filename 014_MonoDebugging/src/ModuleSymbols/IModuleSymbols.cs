using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;

namespace Mono.Debugging.ModuleSymbols
{
  /// <summary>The symbols the debugger loaded for a module of the debuggee.</summary>
  public interface IModuleSymbols
  {
    /// <summary>The reader of the module's pdb; null when the module has none.</summary>
    [CanBeNull] IManagedSymbolReader Reader { get; }

    /// <summary>
    /// The method of the token as the symbols of the source type know it; null when they have none.
    /// The additional sequence points are those the debugger adds (of the method's closing brace).
    /// </summary>
    [CanBeNull] IManagedSymbolMethod GetMethod(uint methodToken, SymbolsSourceType symbolsSourceType, bool readAdditionalSequencePoints = true);

    /// <summary>Whether the module's methods without a pdb get documents decompiled from its image and metadata.</summary>
    bool DecompiledSourcesEnabled();
  }
}
