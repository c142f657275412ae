// Stand-in for the vendor platform's helpers over the projects of a solution: which are the
// user's own projects, those of a guid or name, the files at a location, a project's target framework, and the projects a
// project references or is referenced by (through ProjectReference items, the whole chain if
// asked).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public static class SolutionProjectsEx
  {
    public static bool IsSolutionFolder(this IProject project) => project.GetProjectMark()?.TypeGuid == ProjectTypesGuid.SolutionFolder;

    public static bool IsSharedProject(this IProject project) =>
      string.Equals(Path.GetExtension(project?.ProjectFileLocation?.FullPath ?? ""), ".shproj", StringComparison.OrdinalIgnoreCase);

    /// <summary>A project of the solution's own, not one the IDE adds (the solution's projects are all loaded from its folder).</summary>
    public static bool IsProjectFromUserView(this IProject project) => project.GetProjectMark() != null;

    /// <summary>A project of the Universal Windows Platform (its type GUID says so), which builds an app container.</summary>
    public static bool IsAppContainerProject(this IProject project) =>
      project.ProjectProperties?.ProjectTypeGuids?.Contains(new Guid("A5A43C5B-DE2A-4C0C-9213-0A381AF9435A")) == true;

    /// <summary>The solution's project of the name, or null.</summary>
    public static IProject GetProjectByName(this ISolution solution, string name) =>
      solution.GetAllProjects().FirstOrDefault(project => string.Equals(project.Name, name, StringComparison.Ordinal));

    public static TargetFrameworkId GetRandomTargetFrameworkId(this IProject project) => project.TargetFrameworkIds.First();

    public static bool IsCppProject(this IProject project) =>
      string.Equals(Path.GetExtension(project.ProjectFileLocation?.FullPath ?? ""), ".vcxproj", StringComparison.OrdinalIgnoreCase);

    /// <summary>A program of one C# file that is its own project.</summary>
    public static bool IsFileBasedProgramProject(this IProject project) =>
      string.Equals(Path.GetExtension(project.ProjectFileLocation?.FullPath ?? ""), ".cs", StringComparison.OrdinalIgnoreCase);

    /// <summary>Whether the project is a program of one C# file for the target framework (one of its own).</summary>
    public static bool IsFileBasedProgramProject(this IProject project, TargetFrameworkId targetFrameworkId) =>
      project.IsFileBasedProgramProject() && project.TargetFrameworkIds.Contains(targetFrameworkId);
    public static IEnumerable<IProject> GetProjectsByGuid(this ISolution solution, Guid guid) =>
      solution.GetAllProjects().Where(p => p.Guid == guid).ToList();

    public static IEnumerable<IProject> GetProjectsByName(this ISolution solution, string name) =>
      solution.GetAllProjects().Concat((solution as SolutionElement)?.SolutionFolders ?? Enumerable.Empty<IProject>())
        .Where(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();

    /// <summary>The item and the folders that hold it, the innermost first (the stand-in's projects and files hang under no folders).</summary>
    public static IEnumerable<IProjectItem> GetPathChain(this IProjectItem item)
    {
      yield return item;
    }

    /// <summary>The id that names the item from one session to the next: its project's and its own path.</summary>
    /// <summary>The id that names a module of the code model across sessions: its name.</summary>
    public static string GetPersistentID(this JetBrains.MelbeTra.Psi.Modules.IPsiModule module) => module.Name;

    public static string GetPersistentID(this IProjectItem item) => (item.GetProject()?.ProjectFileLocation?.FullPath ?? "") + "|" + item.Location.FullPath;

    /// <summary>The solution's project or item whose persistent id is the given one, or null.</summary>
    public static IProjectModelElement FindElementByPersistentID(this ISolution solution, string id) =>
      solution.GetAllProjects().SelectMany(p => p.GetAllProjectFiles().Cast<IProjectItem>().Prepend(p)).FirstOrDefault(item => item.GetPersistentID() == id);

    public static IEnumerable<IProjectItem> FindProjectItemsByLocation(this ISolution solution, VirtualFileSystemPath location) =>
      solution.GetAllProjects().SelectMany(p => p.FindProjectItemsByLocation(location)).ToList();

    public static ICollection<IProject> GetReferencedProjects(this IProject project, TargetFrameworkId targetFrameworkId, bool transitive)
    {
      var projects = project.GetSolution().GetAllProjects().ToList();
      var result = new HashSet<IProject>();
      var queue = new Queue<IProject>(new[] { project });
      while (queue.Count > 0)
      {
        var next = queue.Dequeue();
        foreach (var referenced in projects.Where(p => (next as ProjectImpl)?.ProjectReferences.Contains(p.ProjectFileLocation) == true))
          if (result.Add(referenced) && transitive) queue.Enqueue(referenced);
      }
      return result;
    }

    /// <summary>The projects the project references, for any of its target frameworks.</summary>
    /// <summary>The name of the assembly that the project builds for the framework (its AssemblyName property).</summary>
    public static string GetOutputAssemblyName(this IProject project, TargetFrameworkId targetFrameworkId) =>
      Properties.RequestedProjectPropertiesEx.GetRequestedProjectProperty(project, targetFrameworkId, "AssemblyName") ?? project.Name;

    /// <summary>The project and the projects it references for the framework, directly or not.</summary>
    public static ICollection<IProject> GetThisAndReferencedProjects(this IProject project, TargetFrameworkId targetFrameworkId) =>
      new[] { project }.Concat(project.GetReferencedProjects(targetFrameworkId, true)).ToList();

    public static ICollection<IProject> GetReferencedProjectsFromAllTargetFrameworks(this IProject project, bool transitive) =>
      project.GetReferencedProjects(null, transitive);

    /// <summary>The projects that reference the project (for the framework; the stand-in's references hold for all), each with its framework that does.</summary>
    public static IEnumerable<KeyValuePair<TargetFrameworkId, IProject>> GetReferencingProjectsEx(this IProject project, TargetFrameworkId targetFrameworkId, bool transitive) =>
      project.GetSolution().GetAllProjects().Where(p => p != project)
        .SelectMany(p => p.TargetFrameworkIds.Where(tfm => p.GetReferencedProjects(tfm, transitive).Contains(project))
          .Select(tfm => new KeyValuePair<TargetFrameworkId, IProject>(tfm, p))).ToList();

    public static ICollection<IProject> GetReferencingProjects(this IProject project, IModuleReferencesResolveStore store, TargetFrameworkId targetFrameworkId, bool transitive) =>
      project.GetSolution().GetAllProjects().Where(p => p != project && p.GetReferencedProjects(targetFrameworkId, transitive).Contains(project)).ToList();
  }
}
