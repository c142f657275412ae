// Stand-in for the vendor platform's RecursiveProjectModelChangeDeltaVisitor: calls its action with
// a change of the project model and with each change below it.
using System;

namespace JetBrains.ProjectModel
{
  public class RecursiveProjectModelChangeDeltaVisitor : ProjectModelChangeVisitor
  {
    private readonly Action<ProjectModelChange> myAction;

    public RecursiveProjectModelChangeDeltaVisitor(Action<ProjectModelChange> action, Action<ProjectModelChange> projectModelDelta)
    {
      myAction = action;
    }

    public override void VisitDelta(ProjectModelChange change)
    {
      myAction?.Invoke(change);
      foreach (var child in change.GetChildren()) VisitDelta(child);
    }
  }
}
