// Stand-in for the vendor platform's CrossgenKind: whether the assemblies of a folder are compiled
// ahead of time one after another or side by side.

namespace JetBrains.Application.Crossgen
{
  public enum CrossgenKind
  {
    Regular,
    Parallel
  }
}
