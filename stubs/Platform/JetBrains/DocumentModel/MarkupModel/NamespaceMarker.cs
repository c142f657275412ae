// Stand-in for the vendor platform's JetBrains.DocumentModel.MarkupModel namespace, which the error
// check's daemon run imports without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.DocumentModel.MarkupModel
{
  internal static class NamespaceMarker
  {
  }
}
