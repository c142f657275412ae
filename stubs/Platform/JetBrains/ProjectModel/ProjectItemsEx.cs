// Stand-in for the vendor platform's search of a project's items: the files of an SDK-style
// project are those under its folder (but its build's bin and obj folders), and so are its folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel
{
  public static class ProjectItemsEx
  {
    /// <summary>The items of the folder's project at the location: the folder, a folder of the project on
    /// disk under the project's folder, or the project's files there.</summary>
    public static IEnumerable<IProjectItem> FindProjectItemsByLocation(this IProjectFolder folder, JetBrains.Util.VirtualFileSystemPath location)
    {
      if (Equals(location, folder.Location)) return new IProjectItem[] { folder };
      var project = folder.GetProject();
      if (Equals(location, project.Location)) return new IProjectItem[] { project };
      if (location.StartsWith(project.Location) && Directory.Exists(location.FileAccessPath)) return new IProjectItem[] { new ProjectFolderImpl(project, location) };
      return project.FindProjectItemsByLocation(location);
    }

    /// <summary>The project's files that the filter accepts.</summary>
    public static IEnumerable<IProjectFile> GetAllProjectFiles(this IProject project, Func<IProjectFile, bool> filter) =>
      project.GetAllProjectFiles().Where(filter);

    public static IEnumerable<IProjectItem> GetSubItemsRecursively(this IProjectFolder folder, string name)
    {
      if (!Directory.Exists(folder.Location.FullPath)) return Enumerable.Empty<IProjectItem>();
      return Directory.EnumerateFiles(folder.Location.FullPath, name, SearchOption.AllDirectories)
        .Where(file => !Path.GetRelativePath(folder.Location.FullPath, file).Split(Path.DirectorySeparatorChar).Any(part => part == "bin" || part == "obj"))
        .Select(file => (IProjectItem)new ProjectFileImpl(folder.GetSolution(), JetBrains.Util.VirtualFileSystemPath.Parse(file, folder.Location.InteractionContext)))
        .ToList();
    }

    /// <summary>The folders of the name in the folder (one where it is on disk) that the filter accepts.</summary>
    public static IList<IProjectFolder> GetSubFolders(this IProjectFolder folder, string name, Func<IProjectFolder, bool> filter) =>
      new[] { folder.GetNotLinkedSubFolder(name) }.Where(subFolder => subFolder != null && filter(subFolder)).ToList();

    /// <summary>The projects at the top of the solution (its projects, which stand in no solution folder here).</summary>
    public static IEnumerable<IProject> GetTopLevelProjects(this ISolution solution) => solution.GetAllProjects();

    /// <summary>The items that stand right in the folder: its files.</summary>
    public static IEnumerable<IProjectItem> GetSubItems(this IProjectFolder folder) => folder.GetSubFiles();

    /// <summary>The path of the file (or folder) in its project, as the user reads it.</summary>
    public static string GetPresentableProjectPath(this IProjectItem file) =>
      file.GetProject() is { } project ? project.Name + "/" + file.Location.MakeRelativeTo(project.Location).FullPath.Replace('\\', '/') : file.Name;

    /// <summary>The project's files that stand right in the folder.</summary>
    public static IEnumerable<IProjectFile> GetSubFiles(this IProjectFolder folder) =>
      folder.GetProject()?.GetAllProjectFiles().Where(file => Equals(file.Location.Parent, folder.Location)) ?? Enumerable.Empty<IProjectFile>();

    /// <summary>The folder of the name in the folder, where it is on disk; null where it is not.</summary>
    public static IProjectFolder GetNotLinkedSubFolder(this IProjectFolder folder, string name)
    {
      var location = folder.Location / name;
      return location.ExistsDirectory ? new ProjectFolderImpl(folder.GetProject(), location) : null;
    }
  }
}
