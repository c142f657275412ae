// Stand-in for the vendor build system's SubplatformCompileKind: how a profile builds a
// subplatform: compiled from the sources with the others, or taken from a package.

namespace JetBrains.Application.BuildScript.Solution.Profiles
{
  public enum SubplatformCompileKind
  {
    Inline,
    ThirdParty
  }
}
