// Stand-in for the vendor platform's JetBrains.Threading.Tasks namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Threading.Tasks
{
  internal static class NamespaceMarker
  {
  }
}
