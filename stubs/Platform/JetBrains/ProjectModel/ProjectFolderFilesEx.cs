// Stand-in for the vendor platform's listing of the files of a project folder: those of its project
// below the folder.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.ProjectModel
{
  public static class ProjectFolderFilesEx
  {
    public static IEnumerable<IProjectFile> GetAllProjectFiles(this IProjectFolder folder) =>
      folder.GetProject()?.GetAllProjectFiles().Where(file => folder.Location.IsPrefixOf(file.Location)) ?? Enumerable.Empty<IProjectFile>();
  }
}
