// Stand-in for the vendor platform's ISolution: an open solution, the container of its components.
using System.Collections.Generic;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface ISolution : IComponentContainer, IProjectModelElement, IUserDataHolder
  {
    VirtualFileSystemPath SolutionDirectory { get; }
    SolutionLifetimes GetSolutionLifetimes();
    ICollection<IProject> GetAllProjects();
    IEnumerable<IProjectItem> FindProjectItemsByLocation(VirtualFileSystemPath location);
    T GetComponent<T>() where T : class;
    T TryGetComponent<T>() where T : class;
    IShellLocks Locks { get; }
    /// <summary>The files of no project of the solution.</summary>
    IMiscFilesProject MiscFilesProject { get; }
    /// <summary>The solution's file (.sln, .slnx), null for a folder without one.</summary>
    IProjectFile SolutionFile { get; }
    /// <summary>The path of the solution's file, empty for a folder without one.</summary>
    VirtualFileSystemPath SolutionFilePath => SolutionFile?.Location ?? VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);
    /// <summary>What reloads the solution's projects in the projects host.</summary>
    ProjectsHost.ProjectModelSynchronizer ProjectModelSynchronizer => GetComponent<ProjectsHost.ProjectModelSynchronizer>();
  }
}
