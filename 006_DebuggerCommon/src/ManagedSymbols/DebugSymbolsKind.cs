namespace Debugger.Common.ManagedSymbols
{
  /// <summary>The kind of debug symbols a module was built with.</summary>
  public enum DebugSymbolsKind
  {
    None,
    /// <summary>A portable pdb beside the module.</summary>
    Portable,
    /// <summary>A Windows pdb beside the module.</summary>
    PdbOnly,
    /// <summary>A portable pdb inside the module.</summary>
    Embedded
  }
}
