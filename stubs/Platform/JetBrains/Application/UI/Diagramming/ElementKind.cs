// Stand-in for the vendor platform's ElementKind of the diagramming framework: how an element of a
// diagram compared with a saved one differs from it.
namespace JetBrains.Application.UI.Diagramming
{
  public enum ElementKind
  {
    Unchanged,
    Changed,
    Added,
    Removed
  }
}
