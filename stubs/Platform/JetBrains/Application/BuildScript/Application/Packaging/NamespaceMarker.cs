// Stand-in for the vendor build system's JetBrains.Application.BuildScript.Application.Packaging
// namespace, which files import without using a type of it (the package convention is in the
// namespace above, where other versions of the build scripts import it): this internal type only
// makes the namespace exist.

namespace JetBrains.Application.BuildScript.Application.Packaging
{
  internal static class NamespaceMarker
  {
  }
}
