// Stand-in for the vendor platform's RecursiveProjectModelChangeDeltaVisitor: walks a project model
// change and the changes below it.
using JetBrains.ProjectModel.model2.Assemblies.Interfaces;

namespace JetBrains.ProjectModel
{
  public class RecursiveProjectModelChangeDeltaVisitor
  {
    public virtual void VisitDelta(ProjectModelChange change)
    {
      foreach (var child in change.GetChildren()) child.Accept(this);
    }

    public virtual void VisitAssemblyFileDelta(AssemblyFileChange change) => VisitDelta(change);
  }
}
