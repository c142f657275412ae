// Stand-in for the vendor platform's TypeHierarchyViewStyle: the arrangements of a type hierarchy.
namespace JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies
{
  public enum TypeHierarchyViewStyle
  {
    Hierarchy,
    Supertypes,
    Subtypes
  }
}
