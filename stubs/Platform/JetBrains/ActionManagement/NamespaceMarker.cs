// Stand-in for the vendor platform's JetBrains.ActionManagement namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ActionManagement
{
  internal static class NamespaceMarker
  {
  }
}
