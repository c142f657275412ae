// Stand-in for the vendor platform's ProjectFolderGroupNode: a project of a type-dependency diagram, with the types
// (or their namespaces) of it that the diagram shows.
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl
{
  public class ProjectFolderGroupNode : IDiagramGroupNode
  {
    public ProjectFolderGroupNode(IProjectFolder folder, int level)
    {
      Folder = folder;
      Level = level;
    }

    public IProjectFolder Folder { get; }
    public string Name => Folder.Name;
    public bool IsValid => Folder.IsValid();
    public int Level { get; }
    public ICollection<IDiagramGraphElement> NestedElements { get; } = new List<IDiagramGraphElement>();
  }
}
