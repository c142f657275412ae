// Stand-in for the vendor platform's SafeDeleteProjectsHelper: the product's side of the safe delete
// of projects (which projects a data context names, how a folder is deleted, a reference removed and
// the projects' reloads held off).
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Refactorings.SafeDeleteProjects
{
  public abstract class SafeDeleteProjectsHelper
  {
    public abstract List<IProjectToDelete> GetProjectsToDelete(ISolution solution, IDataContext context);
    public abstract void DeleteWithDisabledUndo(ISolution solution, VirtualFileSystemPath fileSystemPath);
    public abstract void RemoveProjectReference(ISolution solution, IProjectToProjectReference reference);
    public abstract void SuspendAsyncProjectsReload(Lifetime lifetime, ISolution solution);
  }
}
