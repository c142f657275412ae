// Stand-in for the vendor platform's navigation of the files that depend upon others (a designer
// file upon its form). The stand-in's project model reads no DependentUpon links, so each file is
// the root of its own group, alone in it.
using System.Collections.Generic;

namespace JetBrains.ProjectModel
{
  public static class DependentFilesEx
  {
    public static IProjectFile GetRootDependsUponFile(this IProjectFile projectFile) => projectFile;

    public static IReadOnlyCollection<IProjectFile> GetThisAndDependentFilesTransitive(this IProjectFile projectFile) => new[] { projectFile };

    /// <summary>The files that depend upon the file (none here).</summary>
    public static IReadOnlyCollection<IProjectFile> GetDependentFiles(this IProjectFile projectFile) => System.Array.Empty<IProjectFile>();
  }
}
