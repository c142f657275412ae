// Stand-in for the vendor platform's JetBrains.DocumentModel.Facades namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.DocumentModel.Facades
{
  internal static class NamespaceMarker
  {
  }
}
