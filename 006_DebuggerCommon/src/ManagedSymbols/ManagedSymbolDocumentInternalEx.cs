using JetBrains.Annotations;
using JetBrains.Metadata.Debug;

namespace Debugger.Common.ManagedSymbols
{
  public static class ManagedSymbolDocumentInternalEx
  {
    /// <summary>Whether the document is the debugger's own (made by decompiling the module), not one of the user's sources.</summary>
    public static bool IsInternal([NotNull] this IManagedSymbolDocument document) => document.Origin == DebugDataOrigin.Decompiled;
  }
}
