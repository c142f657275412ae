// Stand-in for the vendor platform's RecursiveProjectModelChangeDeltaVisitor: walks a project model
// change and the changes below it, calling its action (where it is given one) with each.
using System;
using JetBrains.ProjectModel.model2.Assemblies.Interfaces;

namespace JetBrains.ProjectModel
{
  public class RecursiveProjectModelChangeDeltaVisitor
  {
    private readonly Action<ProjectModelChange> myAction;

    public RecursiveProjectModelChangeDeltaVisitor() { }

    public RecursiveProjectModelChangeDeltaVisitor(Action<ProjectModelChange> action) { myAction = action; }

    public RecursiveProjectModelChangeDeltaVisitor(Action<ProjectModelChange> action, Action<ProjectModelChange> projectModelDelta)
    {
      myAction = action;
    }

    public virtual void VisitDelta(ProjectModelChange change)
    {
      myAction?.Invoke(change);
      foreach (var child in change.GetChildren()) child.Accept(this);
    }

    public virtual void VisitAssemblyFileDelta(AssemblyFileChange change) => VisitDelta(change);
  }
}
