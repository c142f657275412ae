// Stand-in for the vendor platform's JetBrains.Application.BuildScript.Application.Presentation.CollectResources namespace, which files import without using a type of
// it: this internal type only makes the namespace exist.

namespace JetBrains.Application.BuildScript.Application.Presentation.CollectResources
{
  internal static class NamespaceMarker
  {
  }
}
