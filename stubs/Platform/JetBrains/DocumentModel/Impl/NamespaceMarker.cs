// Stand-in for the vendor platform's JetBrains.DocumentModel.Impl namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.DocumentModel.Impl
{
  internal static class NamespaceMarker
  {
  }
}
