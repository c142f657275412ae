// Stand-in for the vendor platform's JetBrains.Application.BuildScript.Generator namespace, which
// files import without using a type of it so far: this internal type only makes the namespace
// exist.

namespace JetBrains.Application.BuildScript.Generator
{
  internal static class NamespaceMarker
  {
  }
}
