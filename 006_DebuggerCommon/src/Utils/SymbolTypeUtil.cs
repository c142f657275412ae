using Debugger.Common.ManagedSymbols;
using JetBrains.Metadata.Utils.PE.Directories;

namespace Debugger.Common.Utils
{
  public static class SymbolTypeUtil
  {
    /// <summary>A Windows pdb for the CodeView kind, a portable one otherwise.</summary>
    public static SymbolsType ToSymbolsType(DebugInfoType type) =>
      type == DebugInfoType.IMAGE_DEBUG_TYPE_CODEVIEW ? SymbolsType.Windows : SymbolsType.Portable;
  }
}
