// Stand-in for the vendor platform's DocLine: the tag of counts of a document's lines.
namespace JetBrains.DocumentModel
{
  public sealed class DocLine
  {
  }
}
