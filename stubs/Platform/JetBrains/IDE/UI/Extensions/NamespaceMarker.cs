// Stand-in for the vendor platform's JetBrains.IDE.UI.Extensions namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.IDE.UI.Extensions
{
  internal static class NamespaceMarker
  {
  }
}
