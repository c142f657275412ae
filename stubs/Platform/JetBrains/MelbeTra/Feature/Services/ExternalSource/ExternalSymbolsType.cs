// Stand-in for the vendor platform's ExternalSymbolsType: where the debugger may take the sources of
// code that has none in the solution: nowhere, the symbols files, decompiled code, or both.
namespace JetBrains.MelbeTra.Feature.Services.ExternalSource
{
  public enum ExternalSymbolsType
  {
    None,
    Pdb,
    Decompile,
    All
  }
}
