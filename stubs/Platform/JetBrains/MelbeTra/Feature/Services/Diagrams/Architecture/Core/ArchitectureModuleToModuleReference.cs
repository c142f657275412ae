// Stand-in for the vendor platform's reference of one project to another on an architecture graph;
// it stands for the project reference of the source's project to the target's.
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core
{
  public class ArchitectureModuleToModuleReference : ArchitectureGraphElementBase, IArchitectureModuleToModuleReference, IProjectModelEdge
  {
    private readonly ArchitectureProjectNode mySource;
    private readonly ArchitectureProjectNode myTarget;

    public ArchitectureModuleToModuleReference(ArchitectureProjectNode source, ArchitectureProjectNode target)
    {
      mySource = source;
      myTarget = target;
      source.OutgoingEdges.Add(this);
      target.IncomingEdges.Add(this);
    }

    public IDiagramGraphNode Source => mySource;
    public IDiagramGraphNode Target => myTarget;
    public int Weight { get; set; } = -1;
    public override string Name => mySource.Name + " -> " + myTarget.Name;
    public override bool IsValid => mySource.IsValid && myTarget.IsValid;

    public override IProjectModelElement GetProjectModelElement(ISolution solution) =>
      IsValid ? new ProjectReferenceElement(mySource.Project, myTarget.Project) : null;

    private sealed class ProjectReferenceElement : IProjectModelElement, IProjectToProjectReference
    {
      private readonly IProject myOwner;
      private readonly IProject myReferenced;

      public ProjectReferenceElement(IProject owner, IProject referenced)
      {
        myOwner = owner;
        myReferenced = referenced;
      }

      public string Name => myReferenced.Name;
      public ISolution GetSolution() => myOwner.GetSolution();
      public bool IsValid() => myOwner.IsValid() && myReferenced.IsValid();
      public IShellLocks Locks => myOwner.Locks;
      public IProject ResolveResult() => myReferenced;
      public IProject GetProject() => myOwner;
      public override bool Equals(object obj) => obj is ProjectReferenceElement other && Equals(other.myOwner, myOwner) && Equals(other.myReferenced, myReferenced);
      public override int GetHashCode() => myOwner.GetHashCode() * 31 + myReferenced.GetHashCode();
    }
  }
}
