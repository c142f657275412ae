// Stand-in for the vendor platform's JetBrains.Application.UI.ComponentsManagement.ViewManagement
// namespace, which files import without using a type of it so far: this internal type only makes
// the namespace exist.
namespace JetBrains.Application.UI.ComponentsManagement.ViewManagement
{
  internal static class NamespaceMarker
  {
  }
}
