// Stand-in for the vendor platform's access to the marks of the solution's projects.
using System.Linq;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public static class ProjectMarkEx
  {
    public static IProjectMark GetProjectMark(this IProject project) => (project as ProjectImpl)?.Mark ?? (project as SolutionFolderImpl)?.Mark;

    /// <summary>The mark of the solution's project with this project file, null if there is none.</summary>
    public static IProjectMark GetProjectMark(this ISolution solution, VirtualFileSystemPath projectFile) =>
      solution.GetAllProjects().Select(GetProjectMark).FirstOrDefault(mark => mark != null && mark.Location == projectFile);

    public static IProjectMark GetProjectMark(this ISolution solution, string projectFile) =>
      string.IsNullOrEmpty(projectFile) ? null : solution.GetProjectMark(VirtualFileSystemPath.Parse(projectFile, InteractionContext.Local));

    /// <summary>The mark of the solution's structure.</summary>
    public static ISolutionMark GetSolutionMark(this ISolution solution) => (solution as SolutionElement)?.SolutionMark;

    /// <summary>The mark and the marks nested in it, at any depth.</summary>
    public static System.Collections.Generic.ICollection<IProjectMark> GetAllChildrenAndThis(this IProjectMark mark) =>
      mark.Children.SelectMany(GetAllChildrenAndThis).Prepend(mark).ToList();

    /// <summary>The loaded project (or solution folder) of the mark, null if it is not loaded.</summary>
    public static IProject GetProjectByMark(this ISolution solution, IProjectMark mark) =>
      solution.GetAllProjects().Concat((solution as SolutionElement)?.SolutionFolders ?? Enumerable.Empty<IProject>())
        .FirstOrDefault(project => Equals(project.GetProjectMark(), mark));

    public static IProject GetProjectByMark(this IProjectMark mark, ISolution solution) => solution.GetProjectByMark(mark);
  }
}
