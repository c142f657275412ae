// Stand-in for the vendor platform's MsBuildImportsAnalyzer: whether a target can come to a project
// through its imports, answered from the targets that MSBuild finds in the project and its imports.
namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public static class MsBuildImportsAnalyzer
  {
    public static bool HasPossibleImport(IProjectMark projectMark, string targetName) =>
      MsBuildProjectTargetContainer.GetTargets(projectMark).Contains(targetName);
  }
}
