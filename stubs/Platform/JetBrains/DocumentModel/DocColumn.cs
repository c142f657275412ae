// Stand-in for the vendor platform's DocColumn: the tag of counts of a line's columns.
namespace JetBrains.DocumentModel
{
  public sealed class DocColumn
  {
  }
}
