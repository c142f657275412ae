// Stand-in for the vendor platform's SolutionFolderGroupNode: a solution folder on a view of an
// architecture graph, with the projects and folders of the view that it holds.
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core
{
  public class SolutionFolderGroupNode : IDiagramGroupNode
  {
    public SolutionFolderGroupNode(IProject projectFolder) => ProjectFolder = projectFolder;

    public IProject ProjectFolder { get; }
    public string Name => ProjectFolder.Name;
    public bool IsValid => ProjectFolder.IsValid();
    public ICollection<IDiagramGraphElement> NestedElements { get; } = new List<IDiagramGraphElement>();
    public override bool Equals(object obj) => obj is SolutionFolderGroupNode other && Equals(other.ProjectFolder, ProjectFolder);
    public override int GetHashCode() => ProjectFolder.GetHashCode();
  }
}
