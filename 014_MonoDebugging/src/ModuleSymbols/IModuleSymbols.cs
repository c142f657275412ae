using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;

namespace Mono.Debugging.ModuleSymbols
{
  /// <summary>The symbols the debugger loaded for a module of the debuggee.</summary>
  public interface IModuleSymbols
  {
    /// <summary>The reader of the module's pdb; null when the module has none.</summary>
    [CanBeNull] IManagedSymbolReader Reader { get; }
  }
}
