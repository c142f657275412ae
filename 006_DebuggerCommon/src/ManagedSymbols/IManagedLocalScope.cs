using System.Collections.Generic;
using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>A local scope of a method's symbols: an IL range with its locals, nested in its parent.</summary>
  public interface IManagedLocalScope
  {
    [NotNull] IManagedSymbolMethod Method { get; }
    int StartOffset { get; }
    int EndOffset { get; }
    [NotNull] IReadOnlyList<IManagedLocalScope> Children { get; }
    [NotNull] IReadOnlyList<IManagedLocalVariable> LocalVariables { get; }
    [CanBeNull] IManagedLocalScope Parent { get; }
    [CanBeNull] IManagedImportScope ImportScope { get; }
  }
}
