// Stand-in for the vendor platform's ArchitectureProjectNode: a project on an architecture graph, by
// its name, bound to the solution's project of that name (unbound when the solution has none).
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core
{
  public class ArchitectureProjectNode : ArchitectureGraphElementBase, IArchitectureProjectNode
  {
    private readonly string myName;

    public ArchitectureProjectNode(string name, IProject project)
    {
      myName = name;
      Project = project;
    }

    public IProject Project { get; set; }
    public IProjectMark ProjectMark => Project?.GetProjectMark();
    public override string Name => myName;
    public override bool IsValid => Project != null && Project.IsValid();
    public List<IDiagramGraphEdge> IncomingEdges { get; } = new List<IDiagramGraphEdge>();
    public List<IDiagramGraphEdge> OutgoingEdges { get; } = new List<IDiagramGraphEdge>();
    public IEnumerable<IDiagramGraphEdge> Incoming => IncomingEdges;
    public IEnumerable<IDiagramGraphEdge> Outgoing => OutgoingEdges;
    public override IProjectModelElement GetProjectModelElement(ISolution solution) => Project;
  }
}
