// Stand-in for the vendor build system's JetBrains.Application.BuildScript.Solution.Artifacts
// namespace, which files import without using a type of it so far: this internal type only makes
// the namespace exist.

namespace JetBrains.Application.BuildScript.Solution.Artifacts
{
  internal static class NamespaceMarker
  {
  }
}
