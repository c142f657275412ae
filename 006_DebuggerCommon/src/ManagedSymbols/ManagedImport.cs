using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>
  /// An import of a scope as the symbols record it: its kind (a namespace, a type, an alias of either,
  /// an assembly's alias), its alias, the namespace it names, or the token of the type it names in
  /// the module's metadata (0 for none); a type's name is resolved in the module's metadata.
  /// </summary>
  public sealed record ManagedImport([NotNull] string Kind, [CanBeNull] string Alias, [CanBeNull] string Namespace, uint TypeToken,
    [CanBeNull] string TypeName = null) : IManagedImport;
}
