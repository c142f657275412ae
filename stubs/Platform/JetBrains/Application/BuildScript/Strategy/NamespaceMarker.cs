// Stand-in for the vendor platform's JetBrains.Application.BuildScript.Strategy namespace, which
// files import without using a type of it so far: this internal type only makes the namespace
// exist.

namespace JetBrains.Application.BuildScript.Strategy
{
  internal static class NamespaceMarker
  {
  }
}
