// Stand-in for the vendor platform's project references: whether a project references another
// (the project references that MSBuild's evaluation of its project file lists).
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public static class ProjectReferencesEx
  {
    public static bool IsReferences(this IProject project, IProject referenced) =>
      project is ProjectImpl impl && impl.ProjectReferences.Any(path => string.Equals(path.FullPath, referenced.ProjectFileLocation.FullPath, System.StringComparison.Ordinal));
  }
}
