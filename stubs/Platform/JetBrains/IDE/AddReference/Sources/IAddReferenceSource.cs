// Stand-in for the vendor platform's IAddReferenceSource: where the add-reference dialog offers references from.
namespace JetBrains.IDE.AddReference.Sources
{
  public interface IAddReferenceSource
  {
  }
}
