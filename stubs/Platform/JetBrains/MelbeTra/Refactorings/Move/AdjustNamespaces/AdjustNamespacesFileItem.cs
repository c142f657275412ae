// Stand-in for the vendor platform's file of the adjust-namespaces refactoring, and whether it is changed.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.Move.AdjustNamespaces
{
  public class AdjustNamespacesFileItem
  {
    public AdjustNamespacesFileItem(IProjectItem projectItem) { ProjectItem = projectItem; }

    public IProjectItem ProjectItem { get; }
    public bool Included { get; set; } = true;
  }
}
