// Stand-in for the vendor platform's NgenArtifactKind: what an assembly is compiled to native code
// for.

namespace JetBrains.Application.Install.Ngen
{
  public enum NgenArtifactKind
  {
    Default,
    Dependency
  }
}
