// Stand-in for the vendor platform's IProjectToDelete: a project (or solution folder) that the safe
// delete of projects takes out of the solution, with what it nests and the folders it leaves on disk.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Refactorings.SafeDeleteProjects
{
  public interface IProjectToDelete
  {
    IProjectMark ProjectMark { get; }
    List<IProjectToDelete> Children { get; }
    /// <summary>The loaded project, null for an unloaded one.</summary>
    IProject Project { get; }
    void RemoveProject(ISolution solution);
    IEnumerable<VirtualFileSystemPath> GetLocationsToDelete();
    /// <summary>Its row in the dialog's list.</summary>
    BeControl GetLinePresentation();
    void NavigateToSolutionExplorer();
  }
}
