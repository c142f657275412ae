// Stand-in for the vendor platform's JetBrains.Application.Threading.IO namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.Threading.IO
{
  internal static class NamespaceMarker
  {
  }
}
