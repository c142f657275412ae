// Stand-in for the vendor build system's JetBrains.Application.BuildScript.Packaging.Info
// namespace, which files import without using a type of it so far: this internal type only makes
// the namespace exist.

namespace JetBrains.Application.BuildScript.Packaging.Info
{
  internal static class NamespaceMarker
  {
  }
}
