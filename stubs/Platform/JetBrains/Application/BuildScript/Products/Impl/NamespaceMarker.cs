// Stand-in for the vendor build system's JetBrains.Application.BuildScript.Products.Impl namespace,
// which files import without using a type of it so far: this internal type only makes the namespace
// exist.

namespace JetBrains.Application.BuildScript.Products.Impl
{
  internal static class NamespaceMarker
  {
  }
}
