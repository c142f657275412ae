// Stand-in for the vendor platform's JetBrains.Application.Components.Initialization namespace, which
// files import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.Components.Initialization
{
  internal static class NamespaceMarker
  {
  }
}
