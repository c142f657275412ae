// Stand-in for the vendor platform's ProjectHostReloadTaskExecutor: runs a reload of projects (the
// reading of their files) and then hands what changed to the project model. This one runs both at
// once on the calling thread; the product may replace it.
using System;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [ProjectsHostComponent]
  public class ProjectHostReloadTaskExecutor
  {
    public virtual bool IsReady(bool async) => true;

    public virtual void Execute(Func<ProjectStructureChange> executeAction, Action<ProjectStructureChange> notifyAction, bool async) =>
      notifyAction(executeAction());
  }
}
